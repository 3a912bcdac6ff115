/*
 * Holds one project's topics, comments, pictures and documents for offline use, each list starting
 * empty and tagged with the project ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppOfflineCache
{
    public string ProjectID { set; get; }
    public List<Topic> Topics { set; get; } = new List<Topic>();
    public List<TopicComment> Comments { set; get; } = new List<TopicComment>();
    public List<AppPicture> Pictures { set; get; } = new List<AppPicture>();
    public List<AppDocument> Documents { set; get; } = new List<AppDocument>();

    /// <summary>
    /// True as soon as any one of the four lists is non-empty.
    /// </summary>
    public bool HasContent()
    {
        return Topics.Count > 0 || Comments.Count > 0 || Pictures.Count > 0 || Documents.Count > 0;
    }
}
