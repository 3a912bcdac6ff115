/*
 * Central controller for the app's UI canvas. It exposes itself through a static current
 * reference, shows one shared confirm/info dialog, and slides pages horizontally. FadePages sets
 * up the slide state, and Update then moves both pages each frame until the outgoing page is
 * hidden. The dialog keeps a single pending callback, so showing another dialog before confirming
 * replaces the earlier callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AppCanvas : MonoBehaviour
{
	public SideMenu menu;
	public Transform body;
	[Space(10)]
	public FadePanel confirmDialog;
	public Text confirmTitle;
	public Text confirmText;
	public GameObject cancelButton;

	private PageScript _fadeCurrent;
	private PageScript _fadeTarget;
	private float _fadeValue;
	private bool _fadeBack;

	/// <summary>
	/// Assigned in both Awake and Start, so the AppCanvas that initialised last is the one
	/// returned.
	/// </summary>
	public static AppCanvas current { get; private set; }
	
	private Action _confirmCallback;

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		current = this;

		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Update()
	{
		if (_fadeTarget != null){
			// Advances at 2 per unscaled second, so a slide lasts 0.5 s even when the time scale
			// is 0. The square root eases the motion out: after 0.125 s the value is 0.25, and the
			// pages are already half a screen width along.
			_fadeValue = Mathf.Clamp(_fadeValue + Time.unscaledDeltaTime * 2f, 0f, 1f);
			var offsetX = Mathf.Pow(_fadeValue, 0.5f);

			if (_fadeBack){
				if (_fadeCurrent != null)
					_fadeCurrent.GetRect().localPosition = new Vector3(offsetX * Screen.width, 0f, 0f);
				_fadeTarget.GetRect().localPosition = new Vector3(-Screen.width + (offsetX * Screen.width), 0f, 0f);
			}
			else{
				if (_fadeCurrent != null)
					_fadeCurrent.GetRect().localPosition = new Vector3(-offsetX * Screen.width, 0f, 0f);
				_fadeTarget.GetRect().localPosition = new Vector3(Screen.width - (offsetX * Screen.width), 0f, 0f);
			}

			// The Clamp makes the value land exactly on 1, so this equality test fires. Clearing
			// _fadeTarget then stops the per-frame updates.
			if (_fadeValue == 1f){
				if (_fadeCurrent != null){
					_fadeCurrent.OnHidePage();
					_fadeCurrent.gameObject.SetActive(false);
				}
				_fadeTarget = null;
			}
		}
	}

	public void ShowConfirmDialog(string title, string text, Action confirmCallback){
		_confirmCallback = confirmCallback;
		confirmTitle.text = title;
		confirmText.text = text;
		cancelButton.SetActive(true);
		confirmDialog.Show(true);
	}

	public void ShowInfoPopup(string title, string text, Action confirmCallback=null){
		_confirmCallback = confirmCallback;
		confirmTitle.text = title;
		confirmText.text = text;
		cancelButton.SetActive(false);
		confirmDialog.Show(true);
	}

	public void OnConfirm(){
		confirmDialog.Hide();
		if (_confirmCallback != null)
			_confirmCallback();
	}

	/// <summary>
	/// A forward slide brings the target in from the right edge and a back slide from the left.
	/// Calling this again replaces any slide still running.
	/// </summary>
	public void FadePages(PageScript currentPage, PageScript targetPage, bool isBack){
		_fadeCurrent = currentPage;
		_fadeTarget = targetPage;
		_fadeValue = 0f;
		_fadeBack = isBack;
		_fadeTarget.gameObject.SetActive(true);
		if (isBack) _fadeTarget.GetRect().localPosition = new Vector3(-Screen.width, 0f, 0f);
		else _fadeTarget.GetRect().localPosition = new Vector3(Screen.width, 0f, 0f);
		_fadeTarget.OnShowPage();
	}

	/// <summary>
	/// On Android, returns the first of these roots that exists, checked in the listed order. On
	/// other platforms, or when none exists, it falls back to an empty string.
	/// </summary>
	public static string GetAndroidInternalFilesDir()
	{
		string[] potentialDirectories = new string[]{
		"/storage/emulated/0", "/mnt/sdcard",
		"/storage/sdcard0", "/storage/sdcard1", "/storage",
		"/sdcard"
		};
		
		if (Application.platform == RuntimePlatform.Android)
		{
			foreach (var directory in potentialDirectories)
			{
				if (System.IO.Directory.Exists(directory))
					return directory;
			}
		}
		return "";
	}
}
