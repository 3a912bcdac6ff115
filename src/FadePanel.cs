/*
 * Scales a panel up on Show and down on Hide over about a third of a second of unscaled time. It
 * deactivates its GameObject once fully shrunk.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadePanel : MonoBehaviour
{
	public bool visible = true;
	public RectTransform animRect;

	private float scale = 1f;

	void Start(){
		if (animRect == null)
			animRect = GetComponent<RectTransform>();
	}

	void Update(){
		if (visible)
			scale = Mathf.Clamp(scale + Time.unscaledDeltaTime * 3f, 0f, 1f);
		else
			scale = Mathf.Clamp(scale - Time.unscaledDeltaTime * 3f, 0f, 1f);
		// The fourth root eases the growth: a scale of 0.0625 already gives a size of 0.5.
		var size = Mathf.Pow(Mathf.Pow(scale, 0.5f), 0.5f);
		animRect.localScale = new Vector3(size, size, size);
		
		if (!visible && scale == 0f)
			gameObject.SetActive(false);
	}

	public void Show(bool animate=true){
		visible = true;
		if (animate){
			scale = 0f;
			animRect.localScale = new Vector3(0f, 0f, 0f);
		}
		else{
			scale = 1f;
			animRect.localScale = new Vector3(1f, 1f, 1f);
		}

		gameObject.SetActive(true);
	}

	public void Hide(){
		visible = false;
		// Restarting from 1 makes the shrink run its full length, even if Show was interrupted
		// mid-grow.
		scale = 1f;
	}

	public void Toggle(){
		if (visible)
			Hide();
		else
			Show();
	}
}
