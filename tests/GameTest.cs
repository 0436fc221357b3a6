using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh, with its own PlayerPrefs file, and drives it as the start does.</summary>
public abstract class GameTest : IDisposable
{
	protected static readonly int Port = FreePort();
	protected static readonly cls_public Cls = new cls_public();
	HttpListener scoreboard;

	[ModuleInitializer]
	internal static void PointAtThisMachine()
	{
		Environment.SetEnvironmentVariable("SCOREBOARD_URL", "http://127.0.0.1:" + Port + "/sc/");
	}

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		AudioListener.volume = 1;
		UITooltip.text = null;
		UnityEngine.Random.InitState(1);
		Launcher.Register();
	}

	public void Dispose()
	{
		scoreboard?.Close();
		File.Delete(PlayerPrefs.path);
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	protected void StartScoreboard() { scoreboard = Scoreboard.Start(Port); }

	/// <summary>The scoreboard's first page as the game would read it.</summary>
	protected static string TopPlayers() { return new WWW(cls_public.urlTopPlayer + 1).text; }

	protected static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string c in commands) Launcher.Do(c);
	}

	/// <summary>Each button, clicked in a fresh load of the scene, leads to its scene.</summary>
	protected static void AssertButtonsLead(string from, params (string button, string scene)[] ways)
	{
		foreach (var (button, scene) in ways)
		{
			Load(from);
			Do("click " + button);
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	protected static string Text(string label) { return GameObject.Find(label).GetComponent<UILabel>().text; }
}
