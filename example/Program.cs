// The start: plays the engine's part for the level completed scene.
// dotnet run -- next|reload|menu GROUP LEVEL [LastLevelPlayed]
using DraraDor;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		// AddComponent runs Awake straight away, so QualatraLevelManager.LevelManager already
		// points at this manager when later code reads it.
		QualatraLevelManager manager = new GameObject("Level Manager").AddComponent<QualatraLevelManager>();
		// There are three groups of ten levels each. GetLevelsCountInGroup(2) reads index 1 and
		// gives 10, and group 4 reports as coming soon.
		manager.levelsCountInGroups = new int[] { 10, 10, 10 };
		manager.comingSoonGroups = new int[] { 4 };
		// args[1] is the group and args[2] the level. A missing or non-numeric argument throws
		// before any scene object exists.
		manager.SetCurrentGroup(int.Parse(args[1]));
		manager.SetCurrentLevelInCurrentGroup(int.Parse(args[2]));
		QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", args.Length > 3 ? int.Parse(args[3]) : 0);
		GameObject logs = new GameObject("Level Logs");
		logs.AddComponent<QualatraLevelLogs>();
		GameObject screen = new GameObject("Level Completed");
		screen.AddComponent<LevelCompleted>().cam = screen.AddComponent<Camera>();
		GameObject button = new GameObject("Button");
		button.AddComponent<Renderer>();
		NavigationButtons buttons = button.AddComponent<NavigationButtons>();
		// A first argument other than next, reload or menu leaves all three flags false.
		buttons.isNext = args[0] == "next";
		buttons.isReload = args[0] == "reload";
		buttons.isMenu = args[0] == "menu";
		buttons.countOfNumberScenes = 30;

		// Nothing calls Start or Update by itself here, so they are sent by hand, logs before
		// button.
		logs.SendMessage("Start");
		button.SendMessage("Start");
		QualatraLevelLogs.instance.makeLog(manager.GetCurrentLevelInCurrentGroup(), manager.GetCurrentGroup());
		// One frame with the mouse going down on the button, one with it coming up.
		Input.mouseButtonDown = true;
		button.SendMessage("Update");
		Input.mouseButtonDown = false;
		Input.mouseButtonUp = true;
		button.SendMessage("Update");
		Input.mouseButtonUp = false;
		System.Console.WriteLine("group " + manager.GetCurrentGroup() + " level " + manager.GetCurrentLevelInCurrentGroup() + ", LastLevelPlayed " + QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
	}
}
