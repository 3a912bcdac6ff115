using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class AppDataTests : TestScene
{
	[Fact]
	public void StartLoadsEmptyStateAndReadsBackWhatWasSaved()
	{
		Assert.Same(scene.app, BimApp.current);
		Assert.Null(AppData.current.User);
		Assert.Empty(AppData.current.Projects);

		AppData.current.User = new AppUser(){ EMail = "me@example.com" };
		AppData.current.Projects.Add(new AppProject(){ Name = "School" });
		var cache = AppData.GetOfflineCache("p1");
		Assert.Same(cache, AppData.GetOfflineCache("p1"));
		Assert.False(cache.HasContent());
		cache.Comments.Add(new TopicComment());
		Assert.True(cache.HasContent());
		AppData.current.Save();

		new GameObject().AddComponent<BimApp>();
		Assert.Equal("me@example.com", AppData.current.User.EMail);
		Assert.Equal("School", AppData.current.Projects.Single().Name);
		Assert.True(AppData.current.OfflineCache.Single().HasContent());
	}

	[Fact]
	public void ToSha256GivesUppercaseHex()
	{
		Assert.Equal("9F86D081884C7D659A2FEAA0C55AD015A3BF4F1B2B0B822CD15D6C15B0F00A08", AppData.ToSha256("test"));
		Assert.Equal("", AppData.ToSha256(""));
	}

	[Fact]
	public void TopicsAndCommentsAreCachedPerProject()
	{
		Assert.Empty(AppData.GetTopicsCache("p1").Topics);
		AppData.SaveTopicsCache("p1", new TopicList(){ Topics = { new Topic(){ ID = "t1", Name = "Crack" } } });
		AppData.SaveCommentsCache("p1", "t1", new TopicCommentList(){ TopicComments = { new TopicComment(){ Text = "Fixed" } } });

		Assert.Equal("Crack", AppData.GetTopicsCache("p1").Topics.Single().Name);
		Assert.Empty(AppData.GetTopicsCache("p2").Topics);
		Assert.Equal("Fixed", AppData.GetCommentsCache("p1", "t1").TopicComments.Single().Text);
		Assert.Empty(AppData.GetCommentsCache("p1", "t2").TopicComments);
	}

	[Fact]
	public void AttachmentsAndTheirContentAreKeptOnDisk()
	{
		var project = Guid.NewGuid().ToString();
		var list = new AppAttachmentList(){
			Pictures = { new AppPicture(){ ID = "p1" }, new AppPicture(){ ID = "p2" } },
			Documents = { new AppDocument(){ ID = "d1" }, new AppDocument(){ ID = "d2" } }
		};
		using (var stream = File.Create(Path.Combine(AppData.GetProjectDirectory(project), "attachments.xml")))
			new XmlSerializer(typeof(AppAttachmentList)).Serialize(stream, list);

		AppData.DeletePictureFromCache(project, "p1");
		AppData.DeleteDocumentFromCache(project, "d2");
		// Another project replaces the list in memory; coming back reads the file again.
		AppData.DeletePictureFromCache(Guid.NewGuid().ToString(), "p2");
		AppData.DeletePictureFromCache(project, "none");
		Assert.Equal(new[]{ "p2" }, AppData.GetCachedPictures().Select(picture => picture.ID));
		Assert.Equal(new[]{ "d1" }, AppData.GetCachedDocuments().Select(document => document.ID));

		AppData.CachePictureContent(project, "p2", new byte[]{ 1, 2 });
		AppData.CacheDocumentContent(project, "d1", new byte[]{ 3 });
		Assert.Equal(new byte[]{ 3 }, File.ReadAllBytes(AppData.GetDocumentContentFile("d1")));
		string file = null;
		AppData.GetPictureContent(project, "p2", (path) => file = path);
		Assert.Equal(AppData.GetPictureContentFile("p2"), file);
		Assert.Equal(new byte[]{ 1, 2 }, File.ReadAllBytes(file));
	}

	[Fact]
	public void ProjectAccessFollowsOwnerSharesAndDemo()
	{
		AppData.current.User = new AppUser(){ EMail = "me@example.com" };
		var demo = new AppProject(){ ID = "demo", OwnerEMail = "me@example.com" };
		var own = new AppProject(){ OwnerEMail = "me@example.com" };
		var shared = new AppProject(){ OwnerEMail = "other@example.com", Sharings = { new AppProjectShare(){ EMail = "me@example.com", PhotosPermission = Permission.Write } } };
		var foreign = new AppProject(){ OwnerEMail = "other@example.com" };

		Assert.Equal(Permission.Read, AppData.GetProjectPermissions(demo).CommentsPermission);
		Assert.Equal(Permission.Write, AppData.GetProjectPermissions(own).SettingsPermission);
		Assert.Equal(Permission.Write, AppData.GetProjectPermissions(shared).PhotosPermission);
		Assert.Null(AppData.GetProjectPermissions(foreign));

		Assert.True(demo.HasAccess("anyone@example.com"));
		Assert.True(shared.HasAccess("me@example.com"));
		Assert.False(shared.HasAccess("Me@example.com"));
		Assert.False(foreign.HasAccess("me@example.com"));

		Assert.Equal(Path.Combine(dataPath, own.ID), own.GetFolder());
		Assert.Equal(DateTime.MinValue, own.DonwloadedVersion());
		File.WriteAllText(Path.Combine(own.GetFolder(), "project.version"), "864000000000");
		Assert.Equal(DateTime.MinValue.AddDays(1), own.DonwloadedVersion());
	}

	[Fact]
	public void ScheduleGivesProductStatusAndDates()
	{
		var day = new DateTime(2026, 5, 4);
		var build = new AppTask(){ Mode = AppTaskMode.Default, Start = day, Finish = day.AddDays(2), RelatedProducts = { 1, 4 } };
		var destroy = new AppTask(){ Mode = AppTaskMode.Destroy, Start = day.AddDays(5), Finish = day.AddDays(6), RelatedProducts = { 2 } };
		var temporary = new AppTask(){ Mode = AppTaskMode.Temporary, Start = day.AddDays(3), Finish = day.AddDays(4), RelatedProducts = { 3, 4 } };
		var schedule = new AppSchedule(){ Tasks = { build, destroy, temporary } };
		schedule.ReloadCache();

		SimulationStatus[] statusOf(int product) => Enumerable.Range(-1, 9).Select(offset => schedule.GetProductStatus(product, day.AddDays(offset))).ToArray();
		const SimulationStatus H = SimulationStatus.Hidden, V = SimulationStatus.Visible, P = SimulationStatus.InProgress;
		// Days -1 to 7 around the first task's start.
		Assert.Equal(new[]{ H, P, P, P, V, V, V, V, V }, statusOf(1));
		Assert.Equal(new[]{ V, V, V, V, V, V, P, P, H }, statusOf(2));
		Assert.Equal(new[]{ H, H, H, H, P, P, H, H, H }, statusOf(3));
		Assert.Equal(new[]{ H, P, P, P, P, P, V, V, V }, statusOf(4));
		Assert.Equal(V, schedule.GetProductStatus(9, day));

		Assert.Equal(day, schedule.GetFirstDate());
		Assert.Equal(day.AddDays(6), schedule.GetLastDate());
		Assert.Equal(new[]{ build }, schedule.GetActiveTasks(day.AddDays(2)));
		Assert.Equal(new[]{ temporary }, schedule.GetActiveTasks(day.AddDays(3)));
		Assert.Equal(DateTime.Now.Date, new AppSchedule().GetFirstDate());
	}
}
