/*
 * Tests that the app syncs attachment lists and fetches picture content from a local
 * CollaborationServer serving files from a temp folder. The loopback URL is handed to the
 * TestScene base so the scene talks to that server, and Dispose stops it. Each test writes files
 * on the server side, triggers AppData calls whose callbacks report results, and blocks on
 * Scene.waitFor until they fire. Each test ends by stopping the server to check behaviour without
 * a connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using Xunit;

/// <summary>
/// Runs the app against the collaboration server stand-in on a free loopback port.
/// </summary>
public class ServerTests : TestScene, IDisposable
{
	/// <summary>
	/// Static, so the base(url) call can use it; the initializer runs once, so every test instance
	/// shares this port.
	/// </summary>
	private static readonly string url = "http://127.0.0.1:" + freePort() + "/";
	private readonly string serverPath = Directory.CreateTempSubdirectory().FullName;
	private readonly CollaborationServer server;

	public ServerTests() : base(url)
	{
		server = new CollaborationServer(serverPath, url);
	}

	public void Dispose()
	{
		server.Stop();
	}

	/// <summary>
	/// Binding port 0 makes the OS choose a free port, and stopping the listener releases it for
	/// the server.
	/// </summary>
	private static int freePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint) listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	private static void write(string file, AppAttachmentList list)
	{
		using (var stream = File.Create(file))
			new XmlSerializer(typeof(AppAttachmentList)).Serialize(stream, list);
	}

	/// <summary>
	/// The callback is the only signal that sync finished; waiting for non-null means a null list
	/// would hang here.
	/// </summary>
	private static AppAttachmentList sync(string project)
	{
		AppAttachmentList result = null;
		AppData.ReloadAttachments(project, (list) => result = list);
		Scene.waitFor(() => result != null);
		return result;
	}

	[Fact]
	public void SyncAddsNewAttachmentsInDateOrderAndDropsDeletedOnes()
	{
		var project = Guid.NewGuid().ToString();
		var day = new DateTime(2026, 3, 1);
		var appFile = Path.Combine(AppData.GetProjectDirectory(project), "attachments.xml");
		write(appFile, new AppAttachmentList(){
			Pictures = { new AppPicture(){ ID = "kept", CreatedDate = day.AddDays(2) }, new AppPicture(){ ID = "gone" } },
			Documents = { new AppDocument(){ ID = "doc-gone" } }
		});
		Directory.CreateDirectory(Path.Combine(serverPath, project));
		write(Path.Combine(serverPath, project, "attachments.xml"), new AppAttachmentList(){
			Pictures = { new AppPicture(){ ID = "kept", CreatedDate = day.AddDays(2) }, new AppPicture(){ ID = "late", CreatedDate = day.AddDays(3) }, new AppPicture(){ ID = "early", CreatedDate = day } },
			Documents = { new AppDocument(){ ID = "doc" } }
		});

		var result = sync(project);
		// The server lists kept, late, early, yet the result is sorted by CreatedDate: early
		// (day), kept (day+2), late (day+3); the local-only "gone" is dropped.
		Assert.Equal(new[]{ "early", "kept", "late" }, result.Pictures.Select(picture => picture.ID));
		Assert.Equal(new[]{ "doc" }, AppData.GetCachedDocuments().Select(document => document.ID));
		Assert.Same(result.Pictures, AppData.GetCachedPictures());
		Assert.Contains("early", File.ReadAllText(appFile));

		// Nothing changed on the server: the file is left as it is.
		File.SetLastWriteTime(appFile, day);
		Assert.Equal(3, sync(project).Pictures.Count);
		// An unchanged write time shows the file was not rewritten.
		Assert.Equal(day, File.GetLastWriteTime(appFile));

		server.Stop();
		// With the server stopped, sync still yields the list kept from the last sync.
		Assert.Equal(new[]{ "early", "kept", "late" }, sync(project).Pictures.Select(picture => picture.ID));
	}

	[Fact]
	public void PictureIsDownloadedOnceOrItsErrorShown()
	{
		var project = Guid.NewGuid().ToString();
		Directory.CreateDirectory(Path.Combine(serverPath, project));
		File.WriteAllBytes(Path.Combine(serverPath, project, "new.jpg"), new byte[]{ 7, 8, 9 });

		string file = null;
		AppData.GetPictureContent(project, "new", (path) => file = path);
		Scene.waitFor(() => file != null);
		Assert.Equal(AppData.GetPictureContentFile("new"), file);
		Assert.Equal(new byte[]{ 7, 8, 9 }, File.ReadAllBytes(file));

		var called = false;
		AppData.GetPictureContent(project, "missing", (path) => called = true);
		// An unknown picture shows the confirm dialog instead of calling back.
		Scene.waitFor(() => scene.canvas.confirmDialog.gameObject.activeSelf);
		Assert.Equal("Unknown picture missing", scene.canvas.confirmText.text);
		Assert.False(called);

		server.Stop();
		AppData.GetPictureContent(project, "other", (path) => called = true);
		// The dialog is already visible, so the wait is for its text to change.
		Scene.waitFor(() => scene.canvas.confirmText.text != "Unknown picture missing");
		Assert.Equal("No connection to the server.", scene.canvas.confirmText.text);
		Assert.False(called);
	}
}
