// Does the host's part that Unity does for the app: builds the scene, starts it and runs its
// frames, then calls each screen entry once and prints what the user would see.
// Arguments: <server URL> [data folder, used as Application.persistentDataPath]
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		var scene = new Scene(args[0], args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BimApp"));
		var canvas = scene.canvas;
		Scene.frames(0.1f);
		Console.WriteLine("Title: " + scene.title.text + "; loader turned to " + scene.loader.circle.localRotation.eulerAngles.z + " degrees");

		canvas.FadePages(scene.projectsPage, scene.settingsPage, false);
		Scene.frames(0.125f);
		Console.WriteLine("Page slide: new page at x=" + scene.settingsPage.GetRect().localPosition.x + ", old page at x=" + scene.projectsPage.GetRect().localPosition.x);
		Scene.frames(0.5f);
		Console.WriteLine("Page slide done: old page active " + scene.projectsPage.gameObject.activeSelf);
		canvas.FadePages(scene.settingsPage, scene.projectsPage, true);
		Scene.frames(0.5f);
		Console.WriteLine("Back: old page active " + scene.settingsPage.gameObject.activeSelf + ", new page at x=" + scene.projectsPage.GetRect().localPosition.x);

		canvas.ShowConfirmDialog("Delete photo", "Do you want to delete this photo?", ()=>Console.WriteLine("Confirmed: photo deleted"));
		Scene.frames(0.5f);
		showDialog(canvas);
		canvas.ShowInfoPopup("Saved", "The topic has been saved.");
		Scene.frames(0.5f);
		showDialog(canvas);

		canvas.menu.Show();
		Scene.frames(0.5f);
		Console.WriteLine("Side menu shown, pivot x=" + canvas.menu.GetComponent<RectTransform>().pivot.x);
		canvas.menu.Toggle();
		Scene.frames(0.5f);
		Console.WriteLine("Side menu hidden, active " + canvas.menu.gameObject.activeSelf);

		var photoDialog = scene.photoDialog;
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

		scene.rateApp.ShowIfRequired();
		Console.WriteLine("Rate-app prompt shown: " + scene.rateApp.gameObject.activeSelf);

		AppAttachmentList attachments = null;
		AppData.ReloadAttachments("demo", (list)=>attachments = list);
		Scene.waitFor(()=>attachments != null);
		Console.WriteLine("Attachments of demo: " + attachments.Pictures.Count + " pictures, " + attachments.Documents.Count + " documents");
		foreach (var picture in attachments.Pictures){
			string file = null;
			AppData.GetPictureContent("demo", picture.ID, (path)=>file = path);
			Scene.waitFor(()=>file != null || canvas.confirmDialog.gameObject.activeSelf);
			if (file != null)
				Console.WriteLine("Picture " + picture.Filename + " at " + file);
			else
				showDialog(canvas);
		}

		AppData.current.Save();
		Console.WriteLine("Saved " + AppData.AppDataFile);
	}

	static void showDialog(AppCanvas canvas)
	{
		Console.WriteLine("Dialog \"" + canvas.confirmTitle.text + "\": " + canvas.confirmText.text + (canvas.cancelButton.activeSelf ? " [OK] [Cancel]" : " [OK]"));
		canvas.OnConfirm();
		Scene.frames(0.5f);
		Console.WriteLine("Dialog closed, active " + canvas.confirmDialog.gameObject.activeSelf);
	}
}
