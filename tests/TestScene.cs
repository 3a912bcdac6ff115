using System.IO;
using UnityEngine;
using Xunit;

// Tests share static state (AppData.current, BimApp.current, Application, Input, Console).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene on a new data folder, on a desktop in English.
/// </summary>
public abstract class TestScene
{
	protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
	protected readonly Scene scene;

	protected TestScene(string serverUrl = "http://127.0.0.1:9/")
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.systemLanguage = SystemLanguage.English;
		scene = new Scene(serverUrl, dataPath);
	}
}
