// Stand-in for the app's collaboration server: answers the two commands that the app sends,
// AttachmentList and PictureContent, from a data folder with a folder for each project.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

public class CollaborationServer
{
	private readonly string dataFolder;
	private readonly HttpListener listener = new HttpListener();

	public static void Main(string[] args){
		new CollaborationServer(args[0], args[1]);
		Console.WriteLine("Collaboration server stand-in on " + args[1] + ", data in " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public CollaborationServer(string dataFolder, string url){
		this.dataFolder = dataFolder;
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(serve);
	}

	public void Stop(){
		listener.Close();
	}

	private async Task serve(){
		while (listener.IsListening)
			answer(await listener.GetContextAsync());
	}

	private void answer(HttpListenerContext context){
		var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
		var projectFolder = Path.Combine(dataFolder, path[0]);
		var command = path.Length == 2 ? path[1] : "";
		try{
			object reply;
			if (command == "AttachmentList")
				reply = attachmentList(projectFolder, read<AttachmentIDList>(context.Request.InputStream));
			else if (command == "PictureContent")
				reply = pictureContent(projectFolder, read<AppPictureContent>(context.Request.InputStream).ID);
			else
				throw new InvalidOperationException("Unknown command " + command);
			new XmlSerializer(reply.GetType()).Serialize(context.Response.OutputStream, reply);
		}
		catch (Exception e){
			context.Response.StatusCode = 400;
			context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(e.Message));
		}
		context.Response.Close();
	}

	/// <summary>
	/// The project's pictures and documents that the app doesn't know yet, and the known IDs that
	/// the project no longer has.
	/// </summary>
	private static AppAttachmentList attachmentList(string projectFolder, AttachmentIDList known){
		var file = Path.Combine(projectFolder, "attachments.xml");
		var all = new AppAttachmentList();
		if (File.Exists(file))
			using (var stream = File.OpenRead(file))
				all = read<AppAttachmentList>(stream);
		return new AppAttachmentList(){
			Pictures = all.Pictures.Where(picture => !known.PictureIDs.Contains(picture.ID)).ToList(),
			Documents = all.Documents.Where(document => !known.DocumentIDs.Contains(document.ID)).ToList(),
			DeletedPictures = known.PictureIDs.Where(id => !all.Pictures.Any(picture => picture.ID == id)).ToList(),
			DeletedDocuments = known.DocumentIDs.Where(id => !all.Documents.Any(document => document.ID == id)).ToList()
		};
	}

	private static AppPictureContent pictureContent(string projectFolder, string pictureID){
		var file = Path.Combine(projectFolder, pictureID + ".jpg");
		if (!File.Exists(file))
			throw new FileNotFoundException("Unknown picture " + pictureID);
		return new AppPictureContent(){ ID = pictureID, Content = File.ReadAllBytes(file) };
	}

	private static T read<T>(Stream stream){
		return (T) new XmlSerializer(typeof(T)).Deserialize(stream);
	}
}
