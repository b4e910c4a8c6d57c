/*
 * Fills and animates the mission-fail screen. OnEnable hides the buttons, then DisplayFailStats
 * works out this match's rewards and adds them to Coins. The game is paused, ShowButtons starts
 * the staggered reveal, and the rank shown already includes the kills that PlayersKilled just
 * counted. If that call moved the rank, ShowRankup opens two seconds later and clears the flag.
 * The exit handlers shut down the host or the match depending on the selected mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Fail : MonoBehaviour {
	public GameObject failpagedisplay;
	public GameObject statsdisplay;
	//level complete stats go here;
	[Header ("FailPageProps")]
	public Text killcount;
	public Text killbonus;
	public Text timetaken;
	public Text timebonus;
	public Text bonusearned;
	public Text grandtotal;
	public Text rankdisplay;
	public Image rankprogress;
	public Text respawncount;
	public Text respawncash;
	public Image CurrentRank;
	public Image UpcomingRank;
	public Sprite[] achievementicons;

	[Header("Animation")]
	public GameObject[] animatedobj;
	public GameObject[] LevelStatsObject;
	public GameObject FreeCash;
	public GameObject HomeButton;
	public GameObject header;
	public GameObject RankSetup;

	void OnEnable()
	{
		HideAllButtons ();
		UIManager.obj.HideMap ();
		failpagedisplay.SetActive (true);
		DisplayFailStats();
		statsdisplay.SetActive (false);
		CoverShooter.GameManager.Paused = true;
		StartCoroutine (ShowButtons ());
		int pr = CoverShooter.GameManager.PlayerRank;
		// This replaces the random value that DisplayFailStats wrote into rankdisplay just before.
		rankdisplay.text = string.Format ("{0:00}", pr);
		rankprogress.fillAmount = CoverShooter.GameManager.GetRankProgress ();
		// Icons run from rank 10 upward, so rank 10 uses index 0 and rank 1 uses index 9. A next
		// icon exists only above rank 1.
		CurrentRank.sprite = achievementicons [10 - pr];
		if (pr > 1) {
			UpcomingRank.sprite = achievementicons [(10 - pr) + 1];
		}else
			UpcomingRank.sprite = null;
		if (AdsManager.Instance) {
			AdsManager.Instance.SetStatusWithDelay (ReachedPage.LevelFail, AdsManager.Instance.levelFailAdDelay, 0);
		}
		if (CoverShooter.GameManager.rankup) {
			Invoke ("ShowRankup", 2f);
		}
	}

	void AlphaFade()
	{
	}

	void HideAllButtons()
	{
		header.SetActive (true);
		FreeCash.SetActive (false);
		HomeButton.SetActive (false);
		RankSetup.SetActive (false);
		for (int i = 0; i < LevelStatsObject.Length; i++) {
			LevelStatsObject [i].SetActive (false);
		}
	}
	IEnumerator ShowButtons()
	{
		header.SetActive (true);
		iTween.ScaleFrom (header, iTween.Hash ("x", 0, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack));
		// The header scales in first, and RankSetup slides in from the left 0.25 s later. The
		// stats rows then appear 0.1 s apart, and after a further 0.5 s FreeCash and Home slide in
		// from the right.
		yield return new WaitForSeconds (0.25f);
		RankSetup.SetActive (true);
		iTween.MoveFrom (RankSetup, iTween.Hash ("x", -600, "time", 0.35f,"easeType",iTween.EaseType.easeOutBack, "islocal", true));
		for (int i = 0; i < LevelStatsObject.Length; i++) {
			LevelStatsObject [i].SetActive (true);
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (0.5f);
		FreeCash.SetActive (true);
		iTween.MoveFrom (FreeCash, iTween.Hash ("x", 1000, "time", 0.5f,"easeType",iTween.EaseType.easeOutBack, "islocal", true));
		HomeButton.SetActive (true);
		iTween.MoveFrom (HomeButton, iTween.Hash ("x", 1500, "time", 0.5f,"easeType",iTween.EaseType.easeOutBack, "islocal", true));
	}

	void ShowRankup()
	{
		UIManager.obj.ShowRankUp ();
		CoverShooter.GameManager.rankup = false;
	}

	void DisplayFailStats()
	{
		//killcount
		int killc = 0;
		if (CoverShooter.MainController.obj) {
			// The kill count comes from the local player's CharacterHealth. It stays 0 when no
			// MainController exists.
			killc = CoverShooter.MainController.obj.MyPlayer.GetComponent<CoverShooter.CharacterHealth> ().IKilledCount;
		}
		CoverShooter.GameManager.PlayersKilled (killc);
		killcount.text = string.Format ("{0:00}", killc);
		killbonus.text = ((killc*200).ToString ());
		timetaken.text = FailPopup.timeplayed;
		// Integer Random.Range excludes its upper bound, so the time bonus is 50–99 and the extra
		// bonus 0–499.
		int timebonusamt = Random.Range (50, 100);
		timebonus.text = timebonusamt.ToString ();
		int bonusamt = Random.Range (0, 500);
		bonusearned.text = bonusamt.ToString ();
		// Example: 3 kills, time bonus 70 and bonus 120 give 600 + 70 + 120 = 790, which is added
		// to Coins below. Respawn cash is only displayed.
		int totalamt = ((killc * 200) + timebonusamt + bonusamt);
		grandtotal.text = totalamt.ToString ();
		rankdisplay.text = Random.Range (10, 15).ToString ();
		respawncount.text = FailPopup.respawncount.ToString ();
		respawncash.text = (FailPopup.respawncount*50).ToString();
		CoverShooter.GameManager.Coins += totalamt;
	}

	public void OnBackClick()
	{
		MyNetworkManager.obj.DestroyExistingMatch ();
		// LoadScene finishes on the next frame, so the lines below still run in this call.
		SceneManager.LoadScene ("Menu");
		if ((ModeSelect.selectedmode == "practise")||(ModeSelect.selectedmode == "singleplayer")) {
			NetworkManager.singleton.StopHost ();
		}
	}

	public void OnMoreClick()
	{
		AdsManager.Instance.ShowMoreGames ();
	}

	public void OnFreeCashClick()
	{
		UIManager.obj.ShowShare ();
	}
	public void OnHomeClick()
	{
		UIManager.obj.ShowLoading ();
		// Practise and single-player modes stop the host and any active server. Other modes remove
		// local player 0 and destroy the match.
		if ((ModeSelect.selectedmode == "practise")||(ModeSelect.selectedmode == "singleplayer")) {
			NetworkManager.singleton.StopHost ();
			if (NetworkServer.active) {
				NetworkServer.Shutdown ();
			}
		} else {
			//1. leave Room
			ClientScene.RemovePlayer (0);
			MyNetworkManager.obj.DestroyExistingMatch ();

		}
		MyNetworkMigrationManager._isexited = true;
	}

}
