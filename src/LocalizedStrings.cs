/*
 * Holds translatable UI strings as English/German pairs edited in the inspector. They are reached
 * through the static current instance, which is set in both Awake and Start. Each LString chooses
 * its text when ToString is called, based on the device language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LocalizedStrings : MonoBehaviour
{
	public static LocalizedStrings current { get; private set; }

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		current = this;
	}

	[SerializeField]
	public LString NoServerConnection = new LString();
	[SerializeField]
	public LString Loader_Syncing = new LString();
	[SerializeField]
	public LString ModelButton = new LString();
	[SerializeField]
	public LString ProjectStatus_NoFile = new LString();
	[SerializeField]
	public LString ProjectStatus_InProgress = new LString();
	[SerializeField]
	public LString ProjectStatus_ConversionError = new LString();
	[SerializeField]
	public LString ProjectStatus_Ready = new LString();
	[SerializeField]
	public LString ProjectInfo_LicenseInfo = new LString();
	[SerializeField]
	public LString ProjectInfo_SharedInfo = new LString();
	[SerializeField]
	public LString PurchaseLicense_CreateNew = new LString();
	[SerializeField]
	public LString PurchaseLicense_Upgrade = new LString();
	[SerializeField]
	public LString PurchaseLicense_Renew = new LString();
	[SerializeField]
	public LString Permission_Denied = new LString();
	[SerializeField]
	public LString Desktop_NewProject = new LString();
}

[System.Serializable]
public class LString
{
	[Multiline(2)]
	public string english;
	[Multiline(2)]
	public string german;

	/// <summary>
	/// Returns german exactly as stored whenever the system language is German, even if that field
	/// is empty. Every other language gets english. Unlike TextLocalizer, there is no blank check
	/// before choosing German.
	/// </summary>
	public override string ToString(){
		if (Application.systemLanguage == SystemLanguage.German)
			return german;
		return english;
	}
}
