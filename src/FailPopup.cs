/*
 * Shows the death or time-up popup and resumes play afterwards. Its static fields carry the time
 * played and the respawn count over to the fail screen. Resuming waits for _respawned: regaining
 * focus checks it, then polls every half second. Once the flag is set, Respawnplayer either
 * rebuilds a dead player or reactivates the player and adds time, and then clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CoverShooter;
using UnityEngine.Networking;

public class FailPopup : MonoBehaviour {
	public Text headertext;
	public Text videobtntext;
	public static string timeplayed = string.Empty;
	public static int respawncount;
	public static float playedtime;
	public static string FailType = "dead";
	public static FailPopup obj;
	public GameObject[] buttons;
	public static bool _respawned = false;
	void Start () {
		obj = this;
	}

	void OnApplicationFocus(bool isfocus)
	{
		if (isfocus) {
			if (_respawned) {
				Respawnplayer ();
			}else
				Invoke("CheckRespawn",0.5f);
		}
	}

	void CheckRespawn()
	{
		if (_respawned) {
			Respawnplayer ();
		} else {
			// Polling goes on every half second until the flag is set.
			Invoke ("CheckRespawn", 0.5f);
		}
	}

	void OnEnable () {
		UIManager.obj.HideMap ();
		CoverShooter.GameManager.Paused = true;
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].SetActive (false);
		}
		StartCoroutine (ShowButtons ());
		float time = Mathf.Floor (CoverShooter.PlayerController.starttime / 60);
		playedtime = CoverShooter.PlayerController.starttime;
		// Example: a starttime of 125.4 gives 2 minutes and 5 seconds, shown as 02:05.
		timeplayed = System.String.Format ("{0:00}:{1:00}", time, Mathf.Floor (CoverShooter.PlayerController.starttime % 60));
		LCChecker.LevelTimer = false;
		if (FailType == "time") {
			headertext.text = "Time Up!";
			videobtntext.text = "Watch Video To Get More 60 sec";
		} else {
			headertext.text = "You Are Dead!";
			videobtntext.text = "Watch Video To Respawn";
		}
	}

	IEnumerator ShowButtons()
	{
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].SetActive (true);
			iTween.ScaleFrom (buttons [i], iTween.Hash ("x", 0, "time", 0.25f, "easeType", iTween.EaseType.easeOutBack));
			yield return new WaitForSeconds (0.1f);
		}
	}

	public void OnSpawnClick()
	{
		AdsManager.Instance.ShowRewardedVideo (RewardType.WatchToResume);
	}

	public void Respawnplayer()
	{
		Debug.Log ("GOT IN TO PLAYER RESPAWN BASIC");
		// Any FailType other than "dead" takes the time-up path.
		if (FailType == "dead") {
			UIManager.obj.HideAll ();
			MainController.obj.DestroyPlayer ();
			UIManager.obj.ShowMap ();
			respawncount++;
			LCChecker.LevelTimer = true;
			GameManager.Paused = false;
			Debug.Log ("IS DEAD AND SUCCESS");
		} else {
			PlayerController.mainplayer.SetActive (true);
			UIManager.obj.HideAll ();
			UIManager.obj.ShowMap ();
			LCChecker.singleton.AddTime ();
			GameManager.Paused = false;
			Debug.Log ("GOT IN TO ELSE AND SUCCESS");
		}
		// The flag is cleared so that a later focus event does not respawn a second time.
		_respawned = false;
	}
	public void OnExitGameClick()
	{
		if (ModeSelect.selectedmode == "multiplayer") {
			UIManager.obj.ShowPlayerStats ();
		} else {
			UIManager.obj.ShowMissionFail ();
		}

	}

	public void OnWatchVideoToResumeClick()
	{
		AdsManager.Instance.ShowRewardedVideo (RewardType.WatchToResume);
	}

}
