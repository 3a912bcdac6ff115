/*
 * Persists app state and per-project caches as XML under Application.persistentDataPath, and
 * fetches missing data through BimApp.current.network. Load must run first, because it sets the
 * directory, the file path and the static current instance that Save, GetProjectPermissions and
 * GetOfflineCache rely on. Each project gets a subfolder holding topics.xml, one XML file per
 * topic's comments, and attachments.xml. The attachment list is kept in a static field and is read
 * from disk again only when a different project ID is passed. Picture and document bytes are
 * stored in shared photocache and doccache folders, named by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class AppData
{
	/// <summary>
	/// All three stay null until Load runs.
	/// </summary>
	public static string AppDataDirectory { get; private set; } = null;
	public static string AppDataFile { get; private set; } = null;
	public static AppData current { get; private set; } = null;



	/// <summary>
	/// In-memory attachment list for the project named by _projectID. It is shared by the delete,
	/// reload and GetCached* methods.
	/// </summary>
	private static AppAttachmentList _attachments = new AppAttachmentList();
	private static string _projectID = null;



	public AppUser User { get; set; } = null;
	public List<AppProject> Projects { get; set; } = new List<AppProject>();
	public List<AppOfflineCache> OfflineCache{ get; set; } = new List<AppOfflineCache>();

	/// <summary>
	/// If the file is missing, this yields a new instance with no user and empty lists, so callers
	/// reading current.User must handle null.
	/// </summary>
	public static void Load(){
		AppDataDirectory = Application.persistentDataPath;
		AppDataFile = Path.Combine(AppDataDirectory, "data.xml");

		if (File.Exists(AppDataFile)){
			var serializer = new XmlSerializer(typeof(AppData));
			using var fileStream = new FileStream(AppDataFile, FileMode.Open);
			current = (AppData) serializer.Deserialize(fileStream);
			fileStream.Close();
			fileStream.Dispose();
		}
		else{
			current = new AppData(){
				Projects = new List<AppProject>(),
				User = null
			};
		}
	}
	/// <summary>
	/// Serializes the static current instance rather than necessarily the receiver. FileMode.Create
	/// truncates any previous file.
	/// </summary>
	public void Save(){
		var serializer = new XmlSerializer(typeof(AppData));
		var fileStream = new FileStream (AppDataFile, FileMode.Create);
		serializer.Serialize(fileStream, current);
		fileStream.Flush();
		fileStream.Close();
		fileStream.Dispose();		
	}

    /// <summary>
    /// Hashes the UTF-8 bytes, writes each byte as two lowercase hex digits, then uppercases the
    /// result, so 32 bytes give a 64-character string. Null or empty input returns an empty string
    /// without hashing.
    /// </summary>
    public static string ToSha256(string value){
		if (string.IsNullOrEmpty(value))
			return "";
		
		var builder = new StringBuilder();
		using (SHA256 algorithm = SHA256.Create())
		{
			var encoding = System.Text.Encoding.UTF8;
			byte[] bytes = algorithm.ComputeHash(encoding.GetBytes(value));
			foreach (byte b in bytes)
				builder.Append(b.ToString("x2"));
		}
		return builder.ToString().ToUpper();
    }

	/// <summary>
	/// Creates the folder on demand, so even the read methods below create a project folder as a
	/// side effect.
	/// </summary>
	public static string GetProjectDirectory(string projectID){
		var path = Path.Combine(AppData.AppDataDirectory, projectID);
		if (!Directory.Exists(path))
			Directory.CreateDirectory(path);
		return path;
	}
	public static void SaveTopicsCache(string projectID, TopicList topics){
		var filepath = Path.Combine(GetProjectDirectory(projectID), "topics.xml");
		var serializer = new XmlSerializer(typeof(TopicList));
        var fileStream = new FileStream(filepath, FileMode.Create);
		serializer.Serialize(fileStream, topics);
		fileStream.Flush();
		fileStream.Close();
		fileStream.Dispose();
	}
	/// <summary>
	/// Returns an empty list when no topics have been cached for the project.
	/// </summary>
	public static TopicList GetTopicsCache(string projectID){
		var filepath = Path.Combine(GetProjectDirectory(projectID), "topics.xml");
		if (!File.Exists(filepath)){
			return new TopicList();
		}
		else{
			var serializer = new XmlSerializer(typeof(TopicList));
			using var fileStream = new FileStream(filepath, FileMode.Open);
			var topics = (TopicList) serializer.Deserialize(fileStream);
			fileStream.Close();
			fileStream.Dispose();
			return topics;
		}
	}

	/// <summary>
	/// Each topic's comments are stored in a file named after the topic ID, inside the project
	/// folder.
	/// </summary>
	public static void SaveCommentsCache(string projectID, string topicID, TopicCommentList comments){
		var filepath = Path.Combine(GetProjectDirectory(projectID), topicID + ".xml");
		var serializer = new XmlSerializer(typeof(TopicCommentList));
        var fileStream = new FileStream(filepath, FileMode.Create);
		serializer.Serialize(fileStream, comments);
		fileStream.Flush();
		fileStream.Close();
		fileStream.Dispose();
	}
	public static TopicCommentList GetCommentsCache(string projectID, string topicID){
		var filepath = Path.Combine(GetProjectDirectory(projectID), topicID + ".xml");
		if (!File.Exists(filepath)){
			return new TopicCommentList();
		}
		else{
			var serializer = new XmlSerializer(typeof(TopicCommentList));
			using var fileStream = new FileStream(filepath, FileMode.Open);
			var comments = (TopicCommentList) serializer.Deserialize(fileStream);
			fileStream.Close();
			fileStream.Dispose();
			return comments;
		}
	}

	/// <summary>
	/// Reflects whichever project was last loaded by ReloadAttachments or a delete call. Before any
	/// of those run, it is an empty list.
	/// </summary>
	public static List<AppPicture> GetCachedPictures(){
		return _attachments.Pictures;
	}
	public static void DeletePictureFromCache(string projectID, string pictureID){
		var filename = Path.Combine(GetProjectDirectory(projectID), "attachments.xml");
		// Reads attachments.xml only when the project differs from the one already in memory.
		// Otherwise the in-memory copy is used as is, and later file changes are not picked up.
		if (_projectID != projectID){
			_projectID = projectID;

			if (File.Exists(filename)){
				var serializer = new XmlSerializer(typeof(AppAttachmentList));
				using var fileStream = new FileStream(filename, FileMode.Open);
				_attachments = (AppAttachmentList) serializer.Deserialize(fileStream);
				fileStream.Close();
				fileStream.Dispose();
			}
			else{
				_attachments = new AppAttachmentList();
			}
		}

		// ToList takes a snapshot, so entries can be removed while looping. Every entry with this
		// ID is removed.
		foreach (var item in _attachments.Pictures.Where(Key=>Key.ID == pictureID).ToList()){
			_attachments.Pictures.Remove(item);
		}

		// The file is rewritten even when no entry matched.
		var serializer1 = new XmlSerializer(typeof(AppAttachmentList));
		var fileStream1 = new FileStream(filename, FileMode.Create);
		serializer1.Serialize(fileStream1, _attachments);
		fileStream1.Flush();
		fileStream1.Close();
		fileStream1.Dispose();
	}
	public static List<AppDocument> GetCachedDocuments(){
		return _attachments.Documents;
	}
	public static void DeleteDocumentFromCache(string projectID, string documentID){
		var filename = Path.Combine(GetProjectDirectory(projectID), "attachments.xml");
		if (_projectID != projectID){
			_projectID = projectID;

			if (File.Exists(filename)){
				var serializer = new XmlSerializer(typeof(AppAttachmentList));
				using var fileStream = new FileStream(filename, FileMode.Open);
				_attachments = (AppAttachmentList) serializer.Deserialize(fileStream);
				fileStream.Close();
				fileStream.Dispose();
			}
			else{
				_attachments = new AppAttachmentList();
			}
		}

		foreach (var item in _attachments.Documents.Where(Key=>Key.ID == documentID).ToList()){
			_attachments.Documents.Remove(item);
		}

		var serializer1 = new XmlSerializer(typeof(AppAttachmentList));
		var fileStream1 = new FileStream(filename, FileMode.Create);
		serializer1.Serialize(fileStream1, _attachments);
		fileStream1.Flush();
		fileStream1.Close();
		fileStream1.Dispose();
	}
	/// <summary>
	/// Syncs the project's attachment list with the server and passes the merged in-memory list to
	/// callback.
	/// </summary>
	public static void ReloadAttachments(string projectID, Action<AppAttachmentList> callback){
		var filename = Path.Combine(GetProjectDirectory(projectID), "attachments.xml");
		if (_projectID != projectID){
			_projectID = projectID;

			if (File.Exists(filename)){
				var serializer = new XmlSerializer(typeof(AppAttachmentList));
				using var fileStream = new FileStream(filename, FileMode.Open);
				_attachments = (AppAttachmentList) serializer.Deserialize(fileStream);
				fileStream.Close();
				fileStream.Dispose();
			}
			else{
				_attachments = new AppAttachmentList();
			}
		}

		// Sends the IDs already held, so the reply can carry just the new items and the IDs
		// deleted on the server.
		var idList = new AttachmentIDList();
		foreach (var item in _attachments.Pictures)
			idList.PictureIDs.Add(item.ID);
		foreach (var item in _attachments.Documents)
			idList.DocumentIDs.Add(item.ID);
		
		BimApp.current.network.SendRequest<AppAttachmentList>(projectID, "AttachmentList", idList, (list)=>{
			// When the reply holds no additions and no deletions, attachments.xml is left
			// untouched.
			if (list.Pictures.Count > 0 || list.DeletedPictures.Count > 0 || list.Documents.Count > 0 || list.DeletedDocuments.Count > 0){
				if (list.Pictures.Count > 0){
					_attachments.Pictures.AddRange(list.Pictures);
					// Re-sorted by CreatedDate after appending, so new items fall into date order
					// instead of sitting at the end.
					_attachments.Pictures = _attachments.Pictures.OrderBy(Key=>Key.CreatedDate).ToList();
				}
				if (list.Documents.Count > 0){
					_attachments.Documents.AddRange(list.Documents);
					_attachments.Documents = _attachments.Documents.OrderBy(Key=>Key.CreatedDate).ToList();
				}
				foreach (var deletedID in list.DeletedPictures){
					// Removes only the first entry with each deleted ID, whereas the
					// Delete*FromCache methods remove every match.
					var remove = _attachments.Pictures.Where(Key=>Key.ID == deletedID).FirstOrDefault();
					if (remove != null)
						_attachments.Pictures.Remove(remove);
				}
				foreach (var deletedID in list.DeletedDocuments){
					var remove = _attachments.Documents.Where(Key=>Key.ID == deletedID).FirstOrDefault();
					if (remove != null)
						_attachments.Documents.Remove(remove);
				}

				var serializer = new XmlSerializer(typeof(AppAttachmentList));
				var fileStream = new FileStream(filename, FileMode.Create);
				serializer.Serialize(fileStream, _attachments);
				fileStream.Flush();
				fileStream.Close();
				fileStream.Dispose();
			}
			if (callback != null)
				callback(_attachments);
		}, (error)=>{
			if (callback != null)
				callback(_attachments);
		});
	}
	/// <summary>
	/// The target path depends only on the picture ID; projectID plays no part in it. An existing
	/// file with the same name is overwritten.
	/// </summary>
	public static void CachePictureContent(string projectID, string pictureID, byte[] file){
		var persistentPath = Path.Combine(Application.persistentDataPath, "photocache");
		if (!Directory.Exists(persistentPath))
			Directory.CreateDirectory(persistentPath);
		File.WriteAllBytes(Path.Combine(persistentPath, pictureID + ".jpg"), file);
	}
	public static void CacheDocumentContent(string projectID, string documentID, byte[] file){
		var persistentPath = Path.Combine(Application.persistentDataPath, "doccache");
		if (!Directory.Exists(persistentPath))
			Directory.CreateDirectory(persistentPath);
		File.WriteAllBytes(Path.Combine(persistentPath, documentID + ".pdf"), file);
	}
	public static string GetDocumentContentFile(string documentID){
		return Path.Combine(Path.Combine(Application.persistentDataPath, "doccache"), documentID + ".pdf");
	}
	/// <summary>
	/// A cached file is reported synchronously. Otherwise the download writes to that same path and
	/// then calls fileCallback. On error only a popup is shown, and fileCallback is never called.
	/// </summary>
	public static void GetPictureContent(string projectID, string pictureID, Action<string> fileCallback){
		var persistentPath = Path.Combine(Application.persistentDataPath, "photocache");
		if (!Directory.Exists(persistentPath))
			Directory.CreateDirectory(persistentPath);
		var filepath = Path.Combine(persistentPath, pictureID + ".jpg");
		if (File.Exists(filepath)){
			fileCallback(filepath);
		}
		else{
			BimApp.current.network.DownloadPictureContent(projectID, pictureID, filepath, ()=>{
				fileCallback(filepath);
			}, (error)=>{
				AppCanvas.current.ShowInfoPopup("ERROR", error);
			});
		}
	}

	public static string GetPictureContentFile(string pictureID){
		var persistentPath = Path.Combine(Application.persistentDataPath, "photocache");
		return Path.Combine(persistentPath, pictureID + ".jpg");
	}
	/// <summary>
	/// The demo project grants Read on every area, and the owner gets Write on every area. Anyone
	/// else gets their matching sharing entry, or null when none matches. Requires current.User to
	/// be set.
	/// </summary>
	public static AppProjectShare GetProjectPermissions(AppProject project){
		if (project.ID == "demo"){
			return new AppProjectShare(){
				EMail = current.User.EMail,
				CommentsPermission = Permission.Read,
				ModelPermission = Permission.Read,
				PhotosPermission = Permission.Read,
				ReportsPermission = Permission.Read,
				SettingsPermission = Permission.Read,
				ProjectID = project.ID
			};
		}
		else if (project.OwnerEMail == current.User.EMail){
			return new AppProjectShare(){
				EMail = current.User.EMail,
				CommentsPermission = Permission.Write,
				ModelPermission = Permission.Write,
				PhotosPermission = Permission.Write,
				ReportsPermission = Permission.Write,
				SettingsPermission = Permission.Write,
				ProjectID = project.ID
			};
		}
		return project.Sharings.Where(Key=>Key.EMail == current.User.EMail).FirstOrDefault();
	}
	/// <summary>
	/// Creates and registers an entry the first time a project is requested. It reaches disk only
	/// when Save is called.
	/// </summary>
	public static AppOfflineCache GetOfflineCache(string projectID){
		var cache = current.OfflineCache.Where(Key=>Key.ProjectID == projectID).FirstOrDefault();
		if (cache == null){
			cache = new AppOfflineCache();
			cache.ProjectID = projectID;
			current.OfflineCache.Add(cache);
		}
		return cache;
	}
}

/// <summary>
/// Stored as the User element of data.xml.
/// </summary>
[System.Serializable]
public class AppUser
{
	public string EMail { get; set; }
	public string Name { get; set; }
	public string PasswordHash { get; set; }
	public List<string> MobileTokens { get; set; } = new List<string>();
}
