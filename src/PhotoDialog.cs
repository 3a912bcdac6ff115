/*
 * Gets a photo from the camera, the gallery or, off mobile, a desktop file browser, then asks for
 * a description and passes both on. ShowDialog or ShowDescriptionDialog stores the callback and
 * shows the panel. The button handlers lead to onPhotoReady, which fills the shared _date, _data,
 * _filename and _isNew fields and opens the description panel. OnClick_ApplyDescription then hides
 * everything and sends the stored fields and the typed text to the callback. A selection must
 * therefore complete before Apply is pressed.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PhotoDialog : MonoBehaviour
{
    /// <summary>
    /// Passed to NativeCamera.TakePicture together with the callback.
    /// </summary>
    public const int MAXSIZE = 1024;
    public Button cameraButton;
    public Button galleryButton;
    public GameObject descriptionPanel;
    public InputField descriptionInput;

    /// <summary>
    /// Receives date, image bytes, file name, description and whether the photo was just taken.
    /// </summary>
    private Action<DateTime, byte[], string, string, bool> _dataCallback;
    private DateTime _date;
    private byte[] _data;
    private string _filename;
    private bool _isNew;

    public void ShowDialog(Action<DateTime, byte[], string, string, bool> dataCallback)
    {
        _dataCallback = dataCallback;
        gameObject.SetActive(true);
        descriptionPanel.SetActive(false);

        // Permission is requested only when it is not already granted, so the button's
        // interactable state is changed only in that case.
        if (NativeCamera.CheckPermission() != NativeCamera.Permission.Granted)
            cameraButton.interactable = NativeCamera.RequestPermission() == NativeCamera.Permission.Granted;

        if (NativeGallery.CheckPermission(global::NativeGallery.PermissionType.Read) != NativeGallery.Permission.Granted)
            galleryButton.interactable = NativeGallery.RequestPermission(global::NativeGallery.PermissionType.Read) == NativeGallery.Permission.Granted;
		
	}

    public void ShowDescriptionDialog(Action<string> descriptionCallback)
    {
        // Wraps the description-only callback so that OnClick_ApplyDescription can invoke it
        // through the same five-argument delegate.
        _dataCallback = delegate (DateTime date, byte[] data, string filename, string description, bool isnew)
        {
            descriptionCallback(description);
        };

        _date = DateTime.Now;
        _isNew = false;
        _filename = "";

        gameObject.SetActive(true);
        descriptionInput.text = "";
        descriptionPanel.SetActive(true);
    }

    public void OnClick_Camera()
    {
        // Off mobile, the camera button also opens the desktop file picker.
        if (!Application.isMobilePlatform)
        {
            browseDesktop();
            return;
        }

        NativeCamera.TakePicture((file) =>
        {
            if (!string.IsNullOrEmpty(file))
                onPhotoReady(DateTime.Now, file, true);
        }, MAXSIZE, true);
    }

    public void OnClick_Gallery()
    {
        if (!Application.isMobilePlatform)
        {
            browseDesktop();
            return;
        }

        NativeGallery.GetImageFromGallery((file) =>
        {
            if (!string.IsNullOrEmpty(file))
            {
                // For gallery images the file's last write time stands in for the photo date.
                var date = new FileInfo(file).LastWriteTime;
                onPhotoReady(date, file, false);
            }
        }, "select photo", "image/jpeg");
    }

    private void browseDesktop()
    {
         BimApp.current.fileBrowser.Browse("*.jpg|*.png", delegate (string file) {
            DateTime date = new FileInfo(file).LastWriteTime;
            onPhotoReady(date, file, false);
        });
    }

    private void onPhotoReady(DateTime date, string path, bool isNew)
    {
        _date = date;
        _isNew = isNew;
        _filename = Path.GetFileName(path);
        if (isNew)
        {
            // A fresh camera shot is loaded as a texture and re-encoded to JPEG bytes. The texture
            // is destroyed right after encoding to release it.
            var photo = NativeCamera.LoadImageAtPath(path, -1, false, false, false);
            _data = photo.EncodeToJPG();
            Destroy(photo);
        }
        else
        {
            // Picked files keep their original bytes, whatever their format.
            _data = File.ReadAllBytes(path);
        }

        descriptionInput.text = "";
        descriptionPanel.SetActive(true);
    }

    public void OnClick_ApplyDescription()
    {
        // Both panels are hidden before the callback runs.
        descriptionPanel.SetActive(false);
        gameObject.SetActive(false);
        _dataCallback(_date, _data, _filename, descriptionInput.text, _isNew);
    }

    public void OnClick_Cancel()
    {
        // Closes the dialog without invoking the callback, so stored data stays until the next
        // selection.
        gameObject.SetActive(false);
    }

}
