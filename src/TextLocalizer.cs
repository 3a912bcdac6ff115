/*
 * On Start, swaps the attached Text to the German string when the device language is German and
 * that string is not blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	[Multiline(2)]
	public string german;

	void Start()
	{
		var comp = GetComponent<Text>();
		if (comp == null)
			return;

		if (Application.systemLanguage == SystemLanguage.German && !string.IsNullOrWhiteSpace(german)){
			comp.text = german;
		}
	}
}
