// Loads the game as the player program does (Loading, then Game) and sends it the player's commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly List<string> lines = new List<string>();
	static readonly Dictionary<string, string> servers = new Dictionary<string, string>();

	// config: the folder the config server's replacement serves (tests/data has other configs); null, none.
	public Play(string prefs = null, string config = "stubs/config-server")
	{
		Environment.SetEnvironmentVariable("WWW_HOST", config == null ? "http://127.0.0.1:9" : Serve(config));
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? NewPrefs());
		// A fresh start of the app: the game's static state as it is at launch.
		Settings.autoCycle = Settings.audioTrigger = Settings.mute = false;
		EndlessLevelManager.inst = null;
		GameSave.endlessDistance = 0;
		Engine.output = lines.Add;
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("Loading");
	}

	public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");

	// Past the splash to the start screen.
	public static Play AtStart(string prefs = null) => new Play(prefs).Do("wait 1", "click Skip", "wait 1");
	public static string Root => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

	public Play Do(params string[] commands)
	{
		foreach (string c in commands) Commands.Run(c);
		Assert.DoesNotContain(lines, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
		return this;
	}

	// Runs game time a tenth of a second at a time until done, a minute at the most.
	public Play Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) Do("wait 0.1");
		Assert.True(done());
		return this;
	}
	public Play FocusOn(string name) => Until(() => Selected == name);

	public GameObject Find(string name) => Commands.Find(name);
	public bool Shown(string name) => Find(name) != null;
	public int Count(string text) => lines.Count(l => l.Contains(text));
	public string Tree(string name = null) { Do("tree " + name); return lines.Last(); }
	public T Get<T>(string name) where T : class => Find(name)?.GetComponent<T>();
	public string Selected => UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject?.name;

	// Level n through the loading screen, as the level select and the result screens start it.
	public Play Level(int n)
	{
		ScreenNavigator.inst.gameLoadingScreen.nextLevel = n;
		ScreenNavigator.inst.ShowScreen(ScreenNavigator.inst.gameLoadingScreen);
		return Do("wait 2.5");
	}

	// An item where the level's art would place it: on a spawned section, with a box collider.
	public T Place<T>(LevelBase section, float x, float y, bool trigger = false, params Type[] also) where T : Component
	{
		GameObject item = new GameObject(typeof(T).Name, also);
		item.transform.SetParent(section.transform, false);
		item.transform.localPosition = new Vector3(x, y, 0);
		item.AddComponent<BoxCollider2D>().isTrigger = trigger;
		return item.AddComponent<T>();
	}

	// The config server's replacement (python3 -m http.server) on a free port of 127.0.0.1.
	static string Serve(string dir)
	{
		if (servers.TryGetValue(dir, out string host)) return host;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Process server = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {Path.Combine(Root, dir)}") { RedirectStandardError = true, RedirectStandardOutput = true });
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		for (int i = 0; i < 50; i++)
		{
			try { new TcpClient("127.0.0.1", port).Dispose(); break; }
			catch (SocketException) { System.Threading.Thread.Sleep(100); }
		}
		return servers[dir] = "http://127.0.0.1:" + port;
	}
}
