/*
 * Shows an on-screen button that reacts to a mouse click or the first touch inside its world-space
 * bounds, and then reloads, advances or leaves the current level. A press only sends
 * ButtonActionStart to this object; the release does the work. Whichever of the isNext, isReload
 * and isMenu flags are set run in that order, and more than one can run on the same release.
 * LastLevelPlayed is read into checkValue, then checked again by LoadLevel and
 * QualatraVideoAdFinished to pick a scene. Last, a coroutine waits briefly and then clears or
 * notifies LevelCompleted, or loads a menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DraraDor {
	public class NavigationButtons : MonoBehaviour {
		public bool isReload;
		public bool isMenu;
		public int countOfNumberScenes;
		public string[] gameSceneName;
		private List<string> gameSceneNameList;
		public int[] gameScenesIndexes;
		private List<int> gameSceneIndexesList;
		private int checkValue;
		private Vector3 currTouchPos;
		public bool isNext = true;
		public string gameFinishScene = "gameFinishScene";
		public string gameSingleSceneName = "GAME";
		public bool reloadSceneComplete = true;

		/// <summary>
		/// Replaces both inspector arrays with countOfNumberScenes generated entries: for 3 the
		/// names are "1","2","3" and the indexes 0,1,2. For 0 both arrays are empty, so
		/// QualatraVideoAdFinished loads gameSingleSceneName.
		/// </summary>
		void Start () {
			gameSceneNameList = new List<string>();
			gameSceneIndexesList = new List<int>();
			for (int i = 1; i <= countOfNumberScenes; i++) {
				gameSceneNameList.Add(System.Convert.ToString(i));
				gameSceneIndexesList.Add(i - 1);
			}
			gameSceneName = gameSceneNameList.ToArray();
			gameScenesIndexes = gameSceneIndexesList.ToArray();
		}

		void Update () {
			GetComponent<Renderer>().enabled = true;
			bool isPressStart = false;
			// Touch takes priority over the mouse. Any touch phase other than Began or Ended, or a
			// frame with no click, leaves the method with no action.
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
				} else if (Input.GetTouch(0).phase == TouchPhase.Began) {
					currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
					isPressStart = true;
				} else {
					return;
				}
			} else if (Input.GetMouseButtonUp(0)) {
				currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
			} else if (Input.GetMouseButtonDown(0)) {
				currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
				isPressStart = true;
			} else {
				return;
			}

			// The box is centred on the position and sized by the world scale: position (2,1) with
			// scale (1,0.5) covers x 1.5 to 2.5 and y 0.75 to 1.25.
			Rect buttonRect = new Rect(transform.position.x - transform.lossyScale.x * 0.5f, transform.position.y - transform.lossyScale.y * 0.5f, transform.lossyScale.x, transform.lossyScale.y);
			if (buttonRect.Contains(new Vector3(currTouchPos.x, currTouchPos.y, 0f))) {
				if (isPressStart) {
					transform.SendMessage("ButtonActionStart", currTouchPos, SendMessageOptions.DontRequireReceiver);
					return;
				}
				if (isNext) {
					DisableAds();
					// checkValue keeps the value read here even after the reset below, so
					// LoadLevel and QualatraVideoAdFinished still see 1 or 5.
					checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed");
					if (checkValue == 1) {
						QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
					} else if (checkValue == 5) {
						QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
					}
					LoadLevel();
					// With no video ad object, the ad-finished callback runs at once, so the next
					// scene still loads.
					if (GameObject.Find("QualatraVideoAds")) {
						GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
					} else {
						QualatraVideoAdFinished(true);
					}
				}
				if (isReload) {
					DisableAds();
					checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed");
					// 0 steps back one level. 1 moves to the last level of the previous group. 5
					// only reloads. Other values move to the previous group only when the current
					// level is 1 and the next group is not marked coming soon.
					if (checkValue == 0) {
						QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup() - 1);
						QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
						LoadLevel();
					} else if (checkValue == 1) {
						QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetLevelsCountInGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1));
						QualatraLevelManager.LevelManager.SetCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1);
						LoadLevel();
					} else if (checkValue == 5) {
						LoadLevel();
					} else {
						if (!QualatraLevelManager.LevelManager.IsGroupCoomingSoon(QualatraLevelManager.LevelManager.GetCurrentGroup() + 1) && QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup() == 1) {
							QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetLevelsCountInGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1));
							QualatraLevelManager.LevelManager.SetCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1);
						}
						LoadLevel();
					}
				}
				if (isMenu) {
					DisableAds();
					UnityEngine.PlayerPrefs.SetInt("HomeButtonPressedInGame", 1);
					QualatraLevelManager.LevelManager.SetReturnedFromGame(true);
				}
				// Runs after any flag's branch, and also when no flag is set.
				StartCoroutine(DestroyMyLevelCompleted(0.3f));
			}
		}

		/// <summary>
		/// When reloadSceneComplete is false, no scene loads; only the Level Editor object is told
		/// to change level, and only when no event listener is set. Otherwise 99 loads the finish
		/// scene, and with no listener the current scene reloads.
		/// </summary>
		void LoadLevel () {
			if (!reloadSceneComplete) {
				if (null == LevelCompleted.eventListener && GameObject.Find("Level Editor")) {
					GameObject.Find("Level Editor").SendMessage("QualatraChangeLevel");
				}
			} else if (checkValue == 99) {
				Application.LoadLevel(gameFinishScene);
			} else if (null == LevelCompleted.eventListener) {
				Application.LoadLevel(Application.loadedLevel);
			}
		}

		IEnumerator DestroyMyLevelCompleted(float waitingSeconds) {
			yield return new WaitForSeconds(waitingSeconds);
			// With no listener, the LevelCompleted object is destroyed. With a listener, it gets
			// the load callback unless this is the menu button.
			if (null == LevelCompleted.eventListener) {
				if (null != LevelCompleted.instance) {
					Destroy(LevelCompleted.instance.gameObject);
				}
			} else if (!isMenu) {
				LevelCompleted.eventListener.SendMessage(LevelCompleted.loadLevelCallbackName, SendMessageOptions.RequireReceiver);
			}
			if (gameSceneName == null && isMenu) {
				UnityEngine.PlayerPrefs.SetInt("HomeButtonPressedInGame", 1);
				Application.LoadLevel("Entry_Page");
			} else if (isMenu) {
				Application.LoadLevel("Level_Manager");
			}
		}

		/// <summary>
		/// Values above 5 go to the finish scene. Otherwise the scene comes from the running level
		/// number. For example, in group 2 with 10 levels in group 1 and current level 3,
		/// levelNumber is 13, which selects gameSceneName[13], the name "14".
		/// </summary>
		public void QualatraVideoAdFinished(bool videoPlayStatus) {
			if (checkValue > 5) {
				Application.LoadLevel(gameFinishScene);
			} else if (null == LevelCompleted.eventListener) {
				if (gameSceneName.Length == 1) {
					Application.LoadLevel(gameSceneName[0]);
				} else if (gameSceneName.Length == 0) {
					Application.LoadLevel(gameSingleSceneName);
				} else {
					int levelNumber = 0;
					for (int group = 1; group <= QualatraLevelManager.LevelManager.GetCurrentGroup(); group++) {
						if (group == QualatraLevelManager.LevelManager.GetCurrentGroup()) {
							levelNumber += QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup();
						} else {
							levelNumber += QualatraLevelManager.LevelManager.GetLevelsCountInGroup(group);
						}
					}
					Application.LoadLevel(gameSceneName[gameScenesIndexes[levelNumber]]);
				}
			}
		}

		void DisableAds () {
		}
	}
}
