using UnityEngine;

/// <summary>
/// The app's start class: loads the saved state on wake, before any other script reads it, and
/// holds the server client and the desktop file browser.
/// </summary>
public class BimApp : MonoBehaviour
{
	public static BimApp current { get; private set; }

	public AppNetwork network = new AppNetwork();
	public FileBrowser fileBrowser = new FileBrowser();

	void Awake()
	{
		current = this;
		AppData.Load();
	}

	void Update()
	{
		network.Update();
	}
}
