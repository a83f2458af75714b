/*
 * Drives the example's Main with various arguments and checks the scene it asks to load, the
 * group, level and prefs it leaves behind, and the level log it posts to a local TcpListener set
 * as HttpClient's default proxy. Each run adds objects to the engine's static scene list, and Find
 * returns the newest match, so the helpers reach the latest run's objects.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DraraDor;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Records the last message it got. SendMessage finds these methods by name through reflection,
/// private ones included, and passes its value to the single parameter.
/// </summary>
public class Receiver : MonoBehaviour {
	public string got;

	void ButtonActionStart(Vector3 at) {
		got = "ButtonActionStart";
	}

	void QualatraChangeLevel() {
		got = "QualatraChangeLevel";
	}

	void QualatraShowVideoAd(GameObject button) {
		got = "QualatraShowVideoAd";
	}

	void Loaded() {
		got = "Loaded";
	}
}

public class LevelCompletedTests {
	/// <summary>
	/// Find returns the last object named Button, which is the one the latest Main built.
	/// </summary>
	static NavigationButtons Button() {
		return GameObject.Find("Button").GetComponent<NavigationButtons>();
	}

	static void Release() {
		Input.mouseButtonUp = true;
		Button().gameObject.SendMessage("Update");
		Input.mouseButtonUp = false;
	}

	// Stands in for the log server: answers one post and returns its request line and body.
	static string Posted(TcpListener server, string[] args) {
		// The accept runs on another task because WWW's constructor blocks until an answer comes
		// back, and Main only returns after that.
		Task<string> post = Task.Run(() => {
			using (TcpClient client = server.AcceptTcpClient()) {
				StreamReader reader = new StreamReader(client.GetStream());
				string request = reader.ReadLine(), line;
				int length = 0;
				while ((line = reader.ReadLine()) != "") {
					// 16 is the length of "Content-Length: ", so the rest of the line is the byte
					// count. The form body is ASCII, so that count equals the number of chars read
					// below.
					if (line.StartsWith("Content-Length: ")) length = int.Parse(line.Substring(16));
				}
				char[] body = new char[length];
				reader.ReadBlock(body, 0, length);
				client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"));
				return request + "\n" + new string(body);
			}
		});
		Program.Main(args);
		return post.Result;
	}

	[Fact]
	public void LevelLogPostsLevelGroupAndQuery() {
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		IWebProxy proxy = HttpClient.DefaultProxy;
		// What http_proxy sets: the post goes to the listener, the URL stays as built.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		string defaults = Posted(server, new[] { "next", "3", "4" });
		GameObject global = new GameObject("_KC Global Variable - do not destroy");
		GlobalVariables variables = global.AddComponent<GlobalVariables>();
		variables.global_app_name = "mygame";
		variables.global_app_query = "x=1&=2&y=3";
		string replaced = Posted(server, new[] { "next", "3", "4" });
		Object.Destroy(global);
		// No post is expected while the network is unreachable, which Pending checks by finding no
		// connection left waiting.
		Application.internetReachability = NetworkReachability.NotReachable;
		Program.Main(new[] { "next", "3", "4" });
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		HttpClient.DefaultProxy = proxy;
		bool postedOffline = server.Pending();
		server.Stop();

		Assert.StartsWith("POST http://qualatragameessentials.android.adserver.example/android/ad/pread/a.pl HTTP/1.1\na=4&g=3&own_apps=com.example.Guns%7Ccom.example.OrbWarsStarBattle&app_ver=", defaults);
		// The test expects the query pair with an empty name to be left out of the body.
		Assert.Equal("POST http://mygame.android.adserver.example/android/ad/pread/a.pl HTTP/1.1\na=4&g=3&x=1&y=3", replaced);
		Assert.False(postedOffline);
	}

	[Fact]
	public void NextClearsLastLevelPlayedAndLoadsTheNextLevel() {
		Program.Main(new[] { "next", "3", "4", "5" });
		// 25 is one past 24, the overall number of level 4 in group 3 when groups 1 and 2 hold 10
		// levels each.
		Assert.Equal("25", Application.loadedLevelName);
		Assert.Equal(0, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
		// Find gives the newest Level Completed still listed. This passes once the object under
		// LevelCompleted.instance is no longer that one, as after Destroy.
		Assert.NotSame(LevelCompleted.instance.gameObject, GameObject.Find("Level Completed"));
	}

	[Theory]
	[InlineData(7, 30, "gameFinishScene")]
	[InlineData(0, 1, "1")]
	[InlineData(0, 0, "GAME")]
	public void NextScene(int lastLevelPlayed, int scenes, string scene) {
		Program.Main(new[] { "next", "1", "1", lastLevelPlayed.ToString() });
		Button().countOfNumberScenes = scenes;
		// Main already ran Start with 30 scenes, so Start is sent again after the count changes,
		// and then the button is released once more.
		Button().gameObject.SendMessage("Start");
		Release();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Theory]
	[InlineData(2, 1, 1, 1, 10)]
	[InlineData(2, 5, 0, 2, 4)]
	[InlineData(2, 5, 5, 2, 5)]
	[InlineData(2, 1, 3, 1, 10)]
	[InlineData(3, 1, 3, 3, 1)]
	public void ReloadStepsBack(int group, int level, int lastLevelPlayed, int groupAfter, int levelAfter) {
		// In the first row, level 1 of group 2 is expected to become level 10, the last of group
		// 1. In the last row, group 3 level 1 with LastLevelPlayed 3 stays where it is.
		Program.Main(new[] { "reload", group.ToString(), level.ToString(), lastLevelPlayed.ToString() });
		Assert.Equal(groupAfter, QualatraLevelManager.LevelManager.GetCurrentGroup());
		Assert.Equal(levelAfter, QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.Equal(lastLevelPlayed, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
	}

	[Fact]
	public void MenuReturnsToTheLevelManager() {
		UnityEngine.PlayerPrefs.SetInt("HomeButtonPressedInGame", 0);
		Program.Main(new[] { "menu", "1", "3" });
		Assert.Equal("Level_Manager", Application.loadedLevelName);
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("HomeButtonPressedInGame"));
		Assert.True(QualatraLevelManager.LevelManager.returnedFromGame);
	}

	[Theory]
	[InlineData(TouchPhase.Began, 0f, "ButtonActionStart")]
	[InlineData(TouchPhase.Began, 5f, null)]
	[InlineData(TouchPhase.Ended, 5f, null)]
	public void PressInsideOnlySendsButtonActionStart(TouchPhase phase, float x, string got) {
		Program.Main(new[] { "next", "3", "4" });
		Receiver receiver = Button().gameObject.AddComponent<Receiver>();
		// Main's own click already set a scene name, so clearing it shows whether this touch loads
		// one.
		Application.loadedLevelName = null;
		Input.touches = new[] { new Touch { phase = phase, position = new Vector3(x, 0f, 0f) } };
		Button().gameObject.SendMessage("Update");
		Input.touches = new Touch[0];
		Assert.Equal(got, receiver.got);
		Assert.Null(Application.loadedLevelName);
	}

	// A game that loads levels itself, and the video ad that loads the scene once it has played.
	[Theory]
	[InlineData("Listener", "Loaded", null)]
	[InlineData("Level Editor", "QualatraChangeLevel", "25")]
	[InlineData("QualatraVideoAds", "QualatraShowVideoAd", null)]
	public void OtherObjectsGetTheirMessage(string name, string got, string scene) {
		// Made before Main so that it is in the scene list when the button acts.
		GameObject game = new GameObject(name);
		Receiver receiver = game.AddComponent<Receiver>();
		if (name == "Listener") {
			LevelCompleted.eventListener = game;
			LevelCompleted.loadLevelCallbackName = "Loaded";
		}
		Application.loadedLevelName = null;
		Program.Main(new[] { "next", "3", "4" });
		if (name == "Level Editor") {
			Assert.Null(receiver.got);
			Button().reloadSceneComplete = false;
			Release();
		}
		LevelCompleted.eventListener = null;
		Object.Destroy(game);
		Assert.Equal(got, receiver.got);
		Assert.Equal(scene, Application.loadedLevelName);
	}
}
