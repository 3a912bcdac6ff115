/*
 * Defines the serializable data for shared projects. It covers projects with sharing entries and
 * per-area permissions, topics placed at 3D marker points, and comments linked to topics by
 * TopicID. Pictures and documents keep their metadata apart from their byte content. The list
 * classes wrap collections, and several pair current items with the IDs of deleted ones.
 * AppProject also maps a project to a local folder and reads the downloaded version stamp stored
 * there.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class AppProject
{
    public AppProject()
    {

    }

    public string Name { set; get; }

    public string OwnerEMail { set; get; }

    public AppProjectStatus Status { set; get; }

    public AppProjectType Type { set; get; }

    /// <summary>
    /// Each new instance gets a fresh GUID string, so an ID stays stable only when it is set from
    /// stored data.
    /// </summary>
    public string ID { set; get; } = Guid.NewGuid().ToString();

    public DateTime LastUpdate { set; get; } = DateTime.Now;

    public DateTime LicenseExpirationDate { set; get; } = DateTime.Now.AddYears(1);

    public List<AppProjectShare> Sharings { set; get; } = new List <AppProjectShare>();

    /// <summary>
    /// Grants access to the owner, to anyone when the project ID is the literal "demo", or to any
    /// email found in Sharings. Matching uses exact, case-sensitive string equality. The Permission
    /// values of the share entry are not consulted here.
    /// </summary>
    public bool HasAccess(string userEMail)
    {
        return OwnerEMail == userEMail || ID == "demo" || Sharings.Where(Key => Key.EMail == userEMail).FirstOrDefault() != null;
    }

    /// <summary>
    /// Returns the folder named by ID under the app data directory, creating it if absent; later
    /// calls just return the same path.
    /// </summary>
    public string GetFolder()
    {
        string result = Path.Combine(AppData.AppDataDirectory, ID);
        if (!Directory.Exists(result))
        {
            Directory.CreateDirectory(result);
        }

        return result;
    }

    /// <summary>
    /// Reads project.version from the project folder as a tick count. A missing file yields
    /// DateTime.MinValue, so any stored version compares as newer. Content that is not a valid
    /// Int64 makes Int64.Parse throw. Calling this also creates the folder through GetFolder.
    /// </summary>
    public DateTime DonwloadedVersion()
    {
        string version = Path.Combine(GetFolder(), "project.version");
        if (!File.Exists(version))
        {
            return DateTime.MinValue;
        }

        return new System.DateTime(Int64.Parse(File.ReadAllText(version)));
    }
}

[Serializable]
public class AppProjectList
{
    public AppProjectList()
    {

    }

    public List<AppProject> Projects { set; get; } = new List<AppProject>();
}

[Serializable]
public class AppProjectShare
{
    
    public AppProjectShare()
    {

    }

    public string ProjectID { set; get; }

    public string EMail { set; get; }

    /// <summary>
    /// One Permission per area of the project: model, comments, photos, reports and settings.
    /// </summary>
    public Permission ModelPermission { set; get; }

    public Permission CommentsPermission { set; get; }

    public Permission PhotosPermission { set; get; }

    public Permission ReportsPermission { set; get; }

    public Permission SettingsPermission { set; get; }
}

[Serializable]
public class Topic
{
    public Topic()
    {

    }

    public string ID { set; get; }

    public TopicStatus Status { set; get; }

    public string Name { set; get; }

    public string CreatedBy { set; get; }

    public DateTime CreatedDate { set; get; } = DateTime.Now;

    /// <summary>
    /// Stored as doubles and converted to and from a Unity Vector3 by the two methods below.
    /// </summary>
    public double MarkerPosX { set; get; }

    public double MarkerPosY { set; get; }

    public double MarkerPosZ { set; get; }

    /// <summary>
    /// Narrows each double to float, so values set directly with more precision than a float holds
    /// are rounded; values written by SetMarkerPos round-trip exactly.
    /// </summary>
    public UnityEngine.Vector3 GetMarkerPos()
    {
        return new UnityEngine.Vector3((float)MarkerPosX, (float)MarkerPosY, (float)MarkerPosZ);
    }

    public void SetMarkerPos(UnityEngine.Vector3 value)
    {
        MarkerPosX = value.x;
        MarkerPosY = value.y;
        MarkerPosZ = value.z;
    }
}

[Serializable]
public class TopicList
{
    public TopicList()
    {

    }

    public List<Topic> Topics = new List<Topic>();
}

[Serializable]
public class TopicComment
{
    public TopicComment()
    {

    }

    public string ID { set; get; }

    /// <summary>
    /// Links the comment to its Topic through that topic's ID.
    /// </summary>
    public string TopicID { set; get; }

    public string CreatedBy { set; get; }

    public DateTime CreatedDate { set; get; } = DateTime.Now;

    public string Text { set; get; }
}

[Serializable]
public class TopicCommentList
{
    public TopicCommentList()
    {

    }

    public List<TopicComment> TopicComments = new List<TopicComment>();
}

[Serializable]
public class AppPicture
{
    public AppPicture()
    {

    }

    public string ID { set; get; }

    public string Filename { set; get; }

    public string CreatedBy { set; get; }

    public DateTime CreatedDate { set; get; } = DateTime.Now;

    public double PosX { set; get; }

    public double PosY { set; get; }

    public double PosZ { set; get; }

    public PictureLocationType LocationType { set; get; }

    public string Description { set; get; }

    /// <summary>
    /// Small preview bytes kept with the metadata; full image bytes sit in AppPictureContent, which
    /// carries its own ID.
    /// </summary>
    public byte[] Thumbnail { set; get; }
}

[Serializable]
public class AppPictureContent
{
    public AppPictureContent()
    {

    }

    public string ID { set; get; }

    public byte [] Content { set; get; }
}

[Serializable]
public class AppPictureList
{
    public AppPictureList()
    {

    }

    public List<AppPicture> Pictures { set; get; } = new List<AppPicture>();

    /// <summary>
    /// IDs of removed pictures, carried alongside the current Pictures list.
    /// </summary>
    public List<string> DeletedIDs { set; get; } = new List<string>();
}

[Serializable]
public class IDList
{
    public IDList()
    {

    }

    public List<string> IDs = new List<string>();
}

[Serializable]
public class AppDocument
{
    public AppDocument()
    {

    }

    public string ID { set; get; }

    public string Filename { set; get; }

    public string CreatedBy { set; get; }

    public DateTime CreatedDate { set; get; } = DateTime.Now;

    public double PosX { set; get; }

    public double PosY { set; get; }

    public double PosZ { set; get; }

    public DocumentLocationType LocationType { set; get; }

    public string Description { set; get; }

    public int Size { set; get; }
}

[Serializable]
public class AppDocumentContent
{
    public AppDocumentContent()
    {

    }

    public string ID { set; get; }

    public byte[] Content { set; get; }
}

[Serializable]
public class AppDocumentList
{
    public AppDocumentList()
    {

    }

    public List<AppDocument> Documents { set; get; } = new List<AppDocument>();

    public List<string> DeletedIDs { set; get; } = new List<string>();
}

[Serializable]
public class AppAttachmentList
{
    public AppAttachmentList()
    {

    }

    /// <summary>
    /// Combines documents and pictures with their deleted IDs in one object.
    /// </summary>
    public List<AppDocument> Documents { set; get; } = new List<AppDocument>();
    
    public List<string> DeletedDocuments { set; get; } = new List<string>();

    public List<AppPicture> Pictures { set; get; } = new List<AppPicture>();

    public List<string> DeletedPictures { set; get; } = new List<string>();
}

[Serializable]
public class AttachmentIDList
{
    public AttachmentIDList()
    {

    }

    public List<string> PictureIDs = new List<string>();

    public List<string> DocumentIDs = new List<string>();
}
