using UnityEngine;

namespace DraraDor {
	public class LevelCompleted : MonoBehaviour {
		public static LevelCompleted instance;
		// A game that loads levels itself sets a listener; it gets loadLevelCallbackName instead of a scene load.
		public static GameObject eventListener;
		public static string loadLevelCallbackName;
		public Camera cam;

		void Awake() {
			instance = this;
		}
	}
}
