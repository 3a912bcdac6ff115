using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app's scene as Unity's inspector wires it; objects that start hidden in the app start
/// inactive, and nothing runs until the host runs frames.
/// </summary>
public class Scene
{
	public readonly BimApp app;
	public readonly AppCanvas canvas;
	public readonly PageScript projectsPage;
	public readonly PageScript settingsPage;
	public readonly PhotoDialog photoDialog;
	public readonly RateAppScript rateApp;
	public readonly LoaderIcon loader;
	public readonly PreviewHandScript hand;
	public readonly Text title;

	public Scene(string serverUrl, string dataPath)
	{
		Application.persistentDataPath = dataPath;
		app = new GameObject().AddComponent<BimApp>();
		app.network.serverUrl = serverUrl;
		new GameObject().AddComponent<LocalizedStrings>().NoServerConnection = new LString(){ english = "No connection to the server.", german = "Keine Verbindung zum Server." };

		canvas = new GameObject().AddComponent<AppCanvas>();
		canvas.menu = hidden<SideMenu>();
		canvas.body = new GameObject().GetComponent<RectTransform>();
		canvas.confirmDialog = hidden<FadePanel>();
		canvas.confirmDialog.animRect = canvas.confirmDialog.GetComponent<RectTransform>();
		canvas.confirmTitle = new GameObject().AddComponent<Text>();
		canvas.confirmText = new GameObject().AddComponent<Text>();
		canvas.cancelButton = new GameObject();
		projectsPage = new GameObject().AddComponent<PageScript>();
		settingsPage = hidden<PageScript>();

		photoDialog = hidden<PhotoDialog>();
		photoDialog.cameraButton = new GameObject().AddComponent<Button>();
		photoDialog.galleryButton = new GameObject().AddComponent<Button>();
		photoDialog.descriptionPanel = hidden<Image>().gameObject;
		photoDialog.descriptionInput = new GameObject().AddComponent<InputField>();

		rateApp = hidden<RateAppScript>();
		rateApp.url_android = "market://details?id=com.example.viewer";
		rateApp.url_ios = "itms-apps://itunes.apple.com/app/id0";
		rateApp.supportMailAddress = "support@example.com";
		rateApp.panel_question = new GameObject();
		rateApp.panel_positive = hidden<Image>().gameObject;
		rateApp.panel_negative = hidden<Image>().gameObject;

		loader = new GameObject().AddComponent<LoaderIcon>();
		loader.circle = new GameObject().GetComponent<RectTransform>();
		var handObject = new GameObject();
		handObject.AddComponent<Image>();
		hand = handObject.AddComponent<PreviewHandScript>();
		// Placeholder art: blank sprites.
		hand.icon_Default = new Sprite();
		hand.icon_Click = new Sprite();
		hand.icon_Move = new Sprite();
		hand.icon_Zoom = new Sprite();
		title = new GameObject().AddComponent<Text>();
		title.text = "Projects";
		title.gameObject.AddComponent<TextLocalizer>().german = "Projekte";
	}

	public static T hidden<T>() where T : Component, new()
	{
		var gameObject = new GameObject();
		gameObject.SetActive(false);
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Runs frames of 1/32 s for the given time.
	/// </summary>
	public static void frames(float seconds)
	{
		for (var time = 0f; time < seconds; time += 1f / 32f)
			MonoBehaviour.RunFrame(1f / 32f);
	}

	/// <summary>
	/// Runs frames until done, as replies from the server arrive; gives up after ten seconds.
	/// </summary>
	public static void waitFor(Func<bool> done)
	{
		var watch = Stopwatch.StartNew();
		while (!done()){
			if (watch.Elapsed.TotalSeconds > 10)
				throw new TimeoutException();
			Thread.Sleep(10);
			MonoBehaviour.RunFrame(0.01f);
		}
	}
}
