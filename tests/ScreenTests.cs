using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : TestScene
{
	[Fact]
	public void PageSlidesInFromTheRightAndBackFromTheLeft()
	{
		var canvas = scene.canvas;
		canvas.FadePages(scene.projectsPage, scene.settingsPage, false);
		Assert.True(scene.settingsPage.gameObject.activeSelf);
		Assert.Equal(1920f, scene.settingsPage.GetRect().localPosition.x);
		// A quarter of the half second moves the pages half the screen width.
		Scene.frames(0.125f);
		Assert.Equal(960f, scene.settingsPage.GetRect().localPosition.x, 3);
		Assert.Equal(-960f, scene.projectsPage.GetRect().localPosition.x, 3);
		Scene.frames(0.34375f);
		Assert.True(scene.projectsPage.gameObject.activeSelf);
		Scene.frames(0.03125f);
		Assert.False(scene.projectsPage.gameObject.activeSelf);
		Assert.Equal(0f, scene.settingsPage.GetRect().localPosition.x);

		canvas.FadePages(scene.settingsPage, scene.projectsPage, true);
		Assert.Equal(-1920f, scene.projectsPage.GetRect().localPosition.x);
		Scene.frames(0.125f);
		Assert.Equal(960f, scene.settingsPage.GetRect().localPosition.x, 3);
	}

	[Fact]
	public void ConfirmDialogRunsOnlyTheLatestCallbackAndInfoPopupHasNoCancel()
	{
		var canvas = scene.canvas;
		var dialog = canvas.confirmDialog;
		var first = 0;
		var second = 0;
		canvas.ShowConfirmDialog("Delete", "Delete the photo?", () => first++);
		canvas.ShowConfirmDialog("Leave", "Leave the project?", () => second++);
		Assert.Equal("Leave the project?", canvas.confirmText.text);
		Assert.True(canvas.cancelButton.activeSelf);
		Assert.Equal(0f, dialog.animRect.localScale.x);
		Scene.frames(0.5f);
		Assert.Equal(1f, dialog.animRect.localScale.x);

		canvas.OnConfirm();
		Assert.Equal((0, 1), (first, second));
		Scene.frames(0.25f);
		Assert.True(dialog.gameObject.activeSelf);
		Scene.frames(0.125f);
		Assert.False(dialog.gameObject.activeSelf);

		canvas.ShowInfoPopup("Saved", "The topic was saved.");
		Assert.Equal("Saved", canvas.confirmTitle.text);
		Assert.False(canvas.cancelButton.activeSelf);
		canvas.OnConfirm();
		Assert.Equal((0, 1), (first, second));
	}

	[Fact]
	public void SideMenuSlidesInAndOut()
	{
		var menu = scene.canvas.menu;
		var rect = menu.GetComponent<RectTransform>();
		menu.Show();
		Assert.Equal(1f, rect.pivot.x);
		Scene.frames(0.5f);
		Assert.Equal(0f, rect.pivot.x);
		menu.Toggle();
		Scene.frames(0.5f);
		Assert.False(menu.gameObject.activeSelf);
		menu.Toggle();
		Assert.True(menu.visible);
		Assert.True(menu.gameObject.activeSelf);
	}

	[Fact]
	public void GermanIsShownOnlyOnAGermanSystem()
	{
		var text = new LString(){ english = "Photos", german = "Fotos" };
		Application.systemLanguage = SystemLanguage.French;
		Assert.Equal("Photos", text.ToString());
		Application.systemLanguage = SystemLanguage.German;
		Assert.Equal("Fotos", text.ToString());

		var blank = new GameObject().AddComponent<Text>();
		blank.text = "Settings";
		blank.gameObject.AddComponent<TextLocalizer>().german = " ";
		Scene.frames(0.01f);
		Assert.Equal("Projekte", scene.title.text);
		Assert.Equal("Settings", blank.text);
	}

	[Fact]
	public void DesktopPhotoIsPickedThroughTheFileDialogAndDescribed()
	{
		var photo = Path.Combine(dataPath, "door.jpg");
		File.WriteAllBytes(photo, new byte[]{ 1, 2, 3 });
		var dialog = scene.photoDialog;
		string result = null;
		dialog.ShowDialog((date, data, filename, description, isNew) => result = string.Join(" ", date == File.GetLastWriteTime(photo), data.Length, filename, description, isNew));
		Assert.False(dialog.descriptionPanel.activeSelf);

		Console.SetIn(new StringReader("\n" + photo + "\n"));
		dialog.OnClick_Camera();
		Assert.False(dialog.descriptionPanel.activeSelf);
		dialog.OnClick_Camera();
		Assert.True(dialog.descriptionPanel.activeSelf);
		dialog.descriptionInput.text = "Front door";
		dialog.OnClick_ApplyDescription();
		Assert.Equal("True 3 door.jpg Front door False", result);
		Assert.False(dialog.gameObject.activeSelf);

		dialog.ShowDescriptionDialog((description) => result = description);
		Assert.True(dialog.descriptionPanel.activeSelf);
		dialog.OnClick_Cancel();
		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal("True 3 door.jpg Front door False", result);
		dialog.ShowDescriptionDialog((description) => result = description);
		dialog.descriptionInput.text = "Crack in the wall";
		dialog.OnClick_ApplyDescription();
		Assert.Equal("Crack in the wall", result);
	}

	[Fact]
	public void MobilePhotoComesFromTheCameraAsNewOrFromTheGallery()
	{
		Application.platform = RuntimePlatform.Android;
		var photo = Path.Combine(dataPath, "wall.jpg");
		File.WriteAllBytes(photo, new byte[]{ 4, 5 });
		var dialog = scene.photoDialog;
		DateTime taken = default;
		var isNewPhoto = false;
		dialog.ShowDialog((date, data, filename, description, isNew) => (taken, isNewPhoto) = (date, isNew));

		Console.SetIn(new StringReader(photo + "\n" + photo + "\n"));
		var before = DateTime.Now;
		dialog.OnClick_Camera();
		dialog.OnClick_ApplyDescription();
		Assert.True(isNewPhoto);
		Assert.InRange(taken, before, DateTime.Now);

		dialog.OnClick_Gallery();
		dialog.OnClick_ApplyDescription();
		Assert.False(isNewPhoto);
		Assert.Equal(File.GetLastWriteTime(photo), taken);
	}

	[Fact]
	public void RateAppPromptIsShownOnMobileOnceItsDateHasPassed()
	{
		var rate = scene.rateApp;
		DateTime rateDate() => new DateTime(long.Parse(PlayerPrefs.GetString("rate_app_date")));
		void due() => PlayerPrefs.SetString("rate_app_date", DateTime.Now.AddDays(-1).Ticks.ToString());

		rate.ShowIfRequired();
		Assert.Equal("", PlayerPrefs.GetString("rate_app_date"));
		Application.platform = RuntimePlatform.Android;
		rate.ShowIfRequired();
		Assert.False(rate.gameObject.activeSelf);
		Assert.Equal(7, Math.Round((rateDate() - DateTime.Now).TotalDays));

		due();
		rate.ShowIfRequired();
		Assert.True(rate.gameObject.activeSelf);
		rate.Click_AskMeLater();
		Assert.False(rate.gameObject.activeSelf);
		Assert.Equal(5, Math.Round((rateDate() - DateTime.Now).TotalDays));
		rate.Click_NoThanks();
		Assert.Equal(21, Math.Round((rateDate() - DateTime.Now).TotalDays));

		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		rate.Click_RateNow();
		Application.platform = RuntimePlatform.IPhonePlayer;
		rate.Click_RateNow();
		rate.Click_WriteMail();
		Console.SetOut(console);
		Assert.Equal(DateTime.MaxValue, rateDate());
		var opened = output.ToString().Split('\n');
		Assert.Equal("Open URL: " + rate.url_android, opened[0]);
		Assert.Equal("Open URL: " + rate.url_ios, opened[1]);
		Assert.StartsWith("Open URL: mailto:support@example.com?subject=", opened[2]);
	}

	[Fact]
	public void LoaderTurnsHandFollowsTheMouseAndTwoTouchesPanAndZoom()
	{
		Scene.frames(0.25f);
		Assert.Equal(90f, scene.loader.circle.localRotation.eulerAngles.z, 3);

		var hand = scene.hand;
		Input.mousePosition = new Vector3(480f, 270f, 0f);
		Input.heldMouseButtons.Add(0);
		Input.heldKeys.Add(KeyCode.LeftShift);
		Scene.frames(0.01f);
		Assert.Equal(0.25f, hand.GetComponent<RectTransform>().anchorMax.y);
		Assert.Same(hand.icon_Move, hand.GetComponent<Image>().sprite);
		Input.heldKeys.Clear();
		Scene.frames(0.01f);
		Assert.Same(hand.icon_Click, hand.GetComponent<Image>().sprite);
		Input.mouseScrollDelta = new Vector2(0f, 1f);
		Scene.frames(0.01f);
		Assert.Same(hand.icon_Zoom, hand.GetComponent<Image>().sprite);
		Input.mouseScrollDelta = new Vector2();
		Input.heldMouseButtons.Clear();
		Scene.frames(0.01f);
		Assert.Same(hand.icon_Default, hand.GetComponent<Image>().sprite);

		var touch = new GameObject().AddComponent<TouchInput>();
		Input.touches.Add(new Touch(){ phase = TouchPhase.Moved, position = new Vector2(0f, 0f) });
		Input.touches.Add(new Touch(){ phase = TouchPhase.Stationary, position = new Vector2(100f, 0f), deltaPosition = new Vector2(38.4f, 0f) });
		Scene.frames(0.01f);
		Assert.Null(touch.zoom);
		Input.touches[1] = Input.touches[1] with { phase = TouchPhase.Moved };
		Scene.frames(0.01f);
		Input.touches.Clear();
		Assert.Equal(0.01f, touch.pan.x, 5);
		Assert.Equal(1.384f, touch.zoom.Value, 5);
	}

	public class TouchInput : UIMobileInput
	{
		public Vector2 pan;
		public float? zoom;

		protected override void OnMultiTouch(Vector2 pointer1, Vector2 pointer2, Vector2 normalizedDelta, float zoomChangeFactor)
		{
			pan = normalizedDelta;
			zoom = zoomChangeFactor;
		}
	}
}
