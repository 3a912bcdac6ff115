// Does the host's part that Unity does for the app: builds the scene as the inspector wires it,
// starts it and runs its frames, then calls each screen entry once and prints what the user sees.
// Arguments: <server URL> [data folder, used as Application.persistentDataPath]
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BimApp");

		var app = new GameObject().AddComponent<BimApp>();
		app.network.serverUrl = args[0];
		var strings = new GameObject().AddComponent<LocalizedStrings>();
		strings.NoServerConnection = new LString(){ english = "No connection to the server.", german = "Keine Verbindung zum Server." };

		var canvas = new GameObject().AddComponent<AppCanvas>();
		canvas.menu = hidden<SideMenu>();
		canvas.body = new GameObject().GetComponent<RectTransform>();
		canvas.confirmDialog = hidden<FadePanel>();
		canvas.confirmDialog.animRect = canvas.confirmDialog.GetComponent<RectTransform>();
		canvas.confirmTitle = new GameObject().AddComponent<Text>();
		canvas.confirmText = new GameObject().AddComponent<Text>();
		canvas.cancelButton = new GameObject();
		var projectsPage = new GameObject().AddComponent<PageScript>();
		var settingsPage = hidden<PageScript>();

		var photoDialog = hidden<PhotoDialog>();
		photoDialog.cameraButton = new GameObject().AddComponent<Button>();
		photoDialog.galleryButton = new GameObject().AddComponent<Button>();
		photoDialog.descriptionPanel = hidden<Image>().gameObject;
		photoDialog.descriptionInput = new GameObject().AddComponent<InputField>();

		var rateApp = hidden<RateAppScript>();
		rateApp.url_android = "market://details?id=com.example.viewer";
		rateApp.url_ios = "itms-apps://itunes.apple.com/app/id0";
		rateApp.supportMailAddress = "support@example.com";
		rateApp.panel_question = new GameObject();
		rateApp.panel_positive = hidden<Image>().gameObject;
		rateApp.panel_negative = hidden<Image>().gameObject;

		var loader = new GameObject().AddComponent<LoaderIcon>();
		loader.circle = new GameObject().GetComponent<RectTransform>();
		var hand = new GameObject();
		hand.AddComponent<Image>();
		var handScript = hand.AddComponent<PreviewHandScript>();
		handScript.icon_Default = new Sprite();
		handScript.icon_Click = new Sprite();
		handScript.icon_Move = new Sprite();
		handScript.icon_Zoom = new Sprite();
		var title = new GameObject();
		title.AddComponent<Text>().text = "Projects";
		title.AddComponent<TextLocalizer>().german = "Projekte";

		frames(0.1f);
		Console.WriteLine("Title: " + title.GetComponent<Text>().text + "; loader turned to " + loader.circle.localRotation.eulerAngles.z + " degrees");

		canvas.FadePages(projectsPage, settingsPage, false);
		frames(0.125f);
		Console.WriteLine("Page slide: new page at x=" + settingsPage.GetRect().localPosition.x + ", old page at x=" + projectsPage.GetRect().localPosition.x);
		frames(0.5f);
		Console.WriteLine("Page slide done: old page active " + projectsPage.gameObject.activeSelf);
		canvas.FadePages(settingsPage, projectsPage, true);
		frames(0.5f);
		Console.WriteLine("Back: old page active " + settingsPage.gameObject.activeSelf + ", new page at x=" + projectsPage.GetRect().localPosition.x);

		canvas.ShowConfirmDialog("Delete photo", "Do you want to delete this photo?", ()=>Console.WriteLine("Confirmed: photo deleted"));
		frames(0.5f);
		showDialog(canvas);
		canvas.ShowInfoPopup("Saved", "The topic has been saved.");
		frames(0.5f);
		showDialog(canvas);

		canvas.menu.Show();
		frames(0.5f);
		Console.WriteLine("Side menu shown, pivot x=" + canvas.menu.GetComponent<RectTransform>().pivot.x);
		canvas.menu.Toggle();
		frames(0.5f);
		Console.WriteLine("Side menu hidden, active " + canvas.menu.gameObject.activeSelf);

		photoDialog.ShowDialog((date, data, filename, description, isNew)=>{
			Console.WriteLine("Photo: " + filename + ", " + data.Length + " bytes, taken " + date + ", description \"" + description + "\", new photo " + isNew);
		});
		photoDialog.OnClick_Gallery();
		if (photoDialog.descriptionPanel.activeSelf){
			Console.Write("Description: ");
			photoDialog.descriptionInput.text = Console.ReadLine();
			photoDialog.OnClick_ApplyDescription();
		}
		else{
			photoDialog.OnClick_Cancel();
			Console.WriteLine("No photo picked");
		}

		rateApp.ShowIfRequired();
		Console.WriteLine("Rate-app prompt shown: " + rateApp.gameObject.activeSelf);

		AppAttachmentList attachments = null;
		AppData.ReloadAttachments("demo", (list)=>attachments = list);
		waitFor(()=>attachments != null);
		Console.WriteLine("Attachments of demo: " + attachments.Pictures.Count + " pictures, " + attachments.Documents.Count + " documents");
		foreach (var picture in attachments.Pictures){
			string file = null;
			AppData.GetPictureContent("demo", picture.ID, (path)=>file = path);
			waitFor(()=>file != null || canvas.confirmDialog.gameObject.activeSelf);
			if (file != null)
				Console.WriteLine("Picture " + picture.Filename + " at " + file);
			else
				showDialog(canvas);
		}

		AppData.current.Save();
		Console.WriteLine("Saved " + AppData.AppDataFile);
	}

	static T hidden<T>() where T : Component, new()
	{
		var gameObject = new GameObject();
		gameObject.SetActive(false);
		return gameObject.AddComponent<T>();
	}

	static void frames(float seconds)
	{
		for (var time = 0f; time < seconds; time += 1f / 32f)
			MonoBehaviour.RunFrame(1f / 32f);
	}

	static void waitFor(Func<bool> done)
	{
		while (!done()){
			Thread.Sleep(10);
			MonoBehaviour.RunFrame(0.01f);
		}
	}

	static void showDialog(AppCanvas canvas)
	{
		Console.WriteLine("Dialog \"" + canvas.confirmTitle.text + "\": " + canvas.confirmText.text + (canvas.cancelButton.activeSelf ? " [OK] [Cancel]" : " [OK]"));
		canvas.OnConfirm();
		frames(0.5f);
		Console.WriteLine("Dialog closed, active " + canvas.confirmDialog.gameObject.activeSelf);
	}
}
