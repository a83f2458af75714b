namespace QualatraTools {
	// The game's prefs, kept in Unity's PlayerPrefs.
	public static class PlayerPrefs {
		public static int GetInt(string key) {
			return UnityEngine.PlayerPrefs.GetInt(key);
		}

		public static void SetInt(string key, int value) {
			UnityEngine.PlayerPrefs.SetInt(key, value);
		}
	}
}
