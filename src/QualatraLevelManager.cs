/*
 * Keeps the current group and level, both 1 until set, plus each group's level count and the
 * coming-soon groups. Awake stores the newest instance in the static LevelManager so other code
 * can reach it.
 */
using UnityEngine;

public class QualatraLevelManager : MonoBehaviour {
	public static QualatraLevelManager LevelManager = null;
	// Levels count of each group, group 1 first.
	public int[] levelsCountInGroups;
	public int[] comingSoonGroups;
	// Read by the menu scene.
	public bool returnedFromGame;
	private int currentGroup = 1;
	private int currentLevelInCurrentGroup = 1;

	void Awake() {
		LevelManager = this;
	}

	public int GetCurrentGroup() {
		return currentGroup;
	}

	public void SetCurrentGroup(int group) {
		currentGroup = group;
	}

	public int GetCurrentLevelInCurrentGroup() {
		return currentLevelInCurrentGroup;
	}

	public void SetCurrentLevelInCurrentGroup(int level) {
		currentLevelInCurrentGroup = level;
	}

	public int GetLevelsCountInGroup(int group) {
		// Groups count from 1, so group 1 reads index 0. Group 0, or a group past the array's end,
		// throws IndexOutOfRangeException.
		return levelsCountInGroups[group - 1];
	}

	public bool IsGroupCoomingSoon(int group) {
		return System.Array.IndexOf(comingSoonGroups, group) >= 0;
	}

	public void SetReturnedFromGame(bool returned) {
		returnedFromGame = returned;
	}
}
