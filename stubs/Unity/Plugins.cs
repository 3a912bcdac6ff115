// Stand-ins for the device plug-ins (camera, gallery) and the desktop's open-file dialog: each
// pick is the path of a file read from standard input, an empty line standing for a cancel.
using System;
using System.IO;
using System.IO.Enumeration;
using System.Linq;
using UnityEngine;

public static class NativeCamera
{
	public enum Permission { Denied, Granted }

	public static Permission CheckPermission() => Permission.Granted;
	public static Permission RequestPermission() => Permission.Granted;

	public static void TakePicture(Action<string> callback, int maxSize, bool jpeg){
		Console.Write("Camera, photo file: ");
		callback(Console.ReadLine());
	}

	public static Texture2D LoadImageAtPath(string path, int maxSize, bool nonReadable, bool mipmaps, bool linear){
		return new Texture2D(File.ReadAllBytes(path));
	}
}

public static class NativeGallery
{
	public enum Permission { Denied, Granted }
	public enum PermissionType { Read, Write }

	public static Permission CheckPermission(PermissionType type) => Permission.Granted;
	public static Permission RequestPermission(PermissionType type) => Permission.Granted;

	/// <summary>
	/// Offers only files of the given MIME type, told by their extension.
	/// </summary>
	public static void GetImageFromGallery(Action<string> callback, string title, string mime){
		Console.Write("Gallery, " + title + " (" + mime + "): ");
		var file = Console.ReadLine();
		var type = Path.GetExtension(file ?? "").ToLowerInvariant() switch { ".jpg" or ".jpeg" => "image/jpeg", _ => null };
		callback(type == mime ? file : "");
	}
}

public class FileBrowser
{
	/// <summary>
	/// Calls back only for an existing file whose name matches one of the '|'-separated patterns.
	/// </summary>
	public void Browse(string filter, Action<string> callback){
		Console.Write("Open file (" + filter + "): ");
		var file = Console.ReadLine();
		if (File.Exists(file) && filter.Split('|').Any(pattern => FileSystemName.MatchesSimpleExpression(pattern, Path.GetFileName(file))))
			callback(file);
	}
}
