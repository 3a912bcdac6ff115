using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;

/// <summary>
/// Client of the collaboration server: posts XML to serverUrl/projectID/command. Replies arrive
/// off the main thread, so their callbacks wait until BimApp's Update runs them.
/// </summary>
[Serializable]
public class AppNetwork
{
	public string serverUrl;

	private static readonly HttpClient client = new HttpClient();
	private readonly ConcurrentQueue<Action> _callbacks = new ConcurrentQueue<Action>();

	public void SendRequest<T>(string projectID, string command, object data, Action<T> callback, Action<string> errorCallback){
		var body = new MemoryStream();
		new XmlSerializer(data.GetType()).Serialize(body, data);
		var url = serverUrl.TrimEnd('/') + "/" + projectID + "/" + command;
		client.PostAsync(url, new ByteArrayContent(body.ToArray())).ContinueWith((task)=>{
			if (task.Status != TaskStatus.RanToCompletion){
				_callbacks.Enqueue(()=>errorCallback(LocalizedStrings.current.NoServerConnection.ToString()));
			}
			else if (task.Result.IsSuccessStatusCode){
				var result = (T) new XmlSerializer(typeof(T)).Deserialize(task.Result.Content.ReadAsStream());
				_callbacks.Enqueue(()=>callback(result));
			}
			else{
				var error = task.Result.Content.ReadAsStringAsync().Result;
				_callbacks.Enqueue(()=>errorCallback(error));
			}
		});
	}

	public void DownloadPictureContent(string projectID, string pictureID, string filepath, Action callback, Action<string> errorCallback){
		SendRequest<AppPictureContent>(projectID, "PictureContent", new AppPictureContent(){ ID = pictureID }, (picture)=>{
			File.WriteAllBytes(filepath, picture.Content);
			callback();
		}, errorCallback);
	}

	/// <summary>
	/// Runs the callbacks of the replies that have arrived, on the calling (main) thread.
	/// </summary>
	public void Update(){
		while (_callbacks.TryDequeue(out var next))
			next();
	}
}
