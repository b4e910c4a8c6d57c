/*
 * Switches the game's UI panels and keeps a short history of visited pages. Each Show method that
 * switches pages first calls HideAll, then activates its panel and often the shared ExtCanvas and
 * blackbg backdrop. Menu, modes, multiplayer, avatar selection, level selection and upgrade also
 * push their name onto a static list, which ShowPreviousPage pops to go back. The static obj is
 * set in Awake and is how other scripts reach this instance. Awake also picks the first page from
 * defaultpage or from the ShowingPage set in the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;
public class UIManager : MonoBehaviour
{
	[Header ("Declaration")]
	public static string UserName = string.Empty;
	public static string defaultpage = string.Empty;
	public GameObject Menu;
	public GameObject SelectAvatar;
	public GameObject Upgrade;
	public GameObject Settings;
	public GameObject CoinPurchases;
	public GameObject Store;
	public GameObject Modes;
	public GameObject MultiPlayer;
	public GameObject Help;
	public GameObject Share;
	public GameObject Loading;
	public GameObject Rankup;
	public GameObject SinglePlayer;
	public GameObject MissionFailPopup;
	public GameObject ExtCanvas;
	public GameObject Pause;
	public GameObject LevelComplete;
	public GameObject LevelFail;
	public GameObject practisefail;
	public GameObject PlayerStats;
	public GameObject MiniMap;
	public GameObject DisconnectPopup;
	public GameObject SelectLevel;
	public GameObject EnergyPopup;
	public GameObject SharenRate;
	public static UIManager obj;
	public GameObject blackbg;

	[Header ("---------------------------------------------")]
	public Pages ShowingPage;
	/// <summary>
	/// Static, so the page history outlives this instance; PushPage keeps at most five names.
	/// </summary>
	static List<string> prepages = new List<string>();
	[Header ("ExtraDeclarations..")]
	public Text Ingamemissilecount;
	Pages PrevShowedPage = Pages.None;

	void PushPage (string pg)
	{
		// At five entries the oldest is dropped first. With menu, modes, multiplayer,
		// avatarselection and levelselection stored, pushing upgrade removes menu.
		if (prepages.Count < 5)
			prepages.Add (pg);
		else {
			prepages.RemoveAt (0);
			prepages.Add (pg);
		}
		for (int a = 0; a < prepages.Count; a++) {
			print ("Addeed Page:" + prepages [a]);
		}
	}

	string PopOutLast ()
	{
		// Takes the newest name. On an empty list the index is -1, which throws
		// ArgumentOutOfRangeException.
		string returnstring = prepages [prepages.Count - 1];
		prepages.RemoveAt (prepages.Count - 1);
		return returnstring;
	}

	public void HideAll ()
	{
		// Each panel is null-checked so scenes lacking some panels still work. ExtCanvas, blackbg,
		// MiniMap, Rankup and DisconnectPopup are left as they are.
		if (Menu) {
			Menu.SetActive (false);
		}
		if (SelectAvatar) {
			SelectAvatar.SetActive (false);
		}
		if (Upgrade) {
			Upgrade.SetActive (false);
		}
		if (Settings) {
			Settings.SetActive (false);
		}
		if (CoinPurchases) {
			CoinPurchases.SetActive (false);
		}
		if (Store) {
			Store.SetActive (false);
		}
		if (MultiPlayer) {
			MultiPlayer.SetActive (false);
		}
		if (Help) {
			Help.SetActive (false);
		}
		if (Loading) {
			Loading.SetActive (false);
		}
		if (Pause) {
			Pause.SetActive (false);
		}
		if (LevelComplete) {
			LevelComplete.SetActive (false);
		}
		if (LevelFail) {
			LevelFail.SetActive (false);
		}
		if (practisefail) {
			practisefail.SetActive (false);
		}
		if (PlayerStats) {
			PlayerStats.SetActive (false);
		}
		if (Modes) {
			Modes.SetActive (false);
		}
		if (Share) {
			Share.SetActive (false);
		}
		if (SinglePlayer) {
			SinglePlayer.SetActive (false);
		}
		if (SelectLevel) {
			SelectLevel.SetActive (false);
		}
		if (EnergyPopup) {
			EnergyPopup.SetActive (false);
		}
		if (MissionFailPopup) {
			MissionFailPopup.SetActive (false);
		}
		if(SharenRate){
			SharenRate.SetActive(false);
		}
	}

	void Awake ()
	{
		// obj refers to the UIManager that awoke most recently, and other scripts reach it through
		// obj.
		obj = this;
		HideAll ();
		// defaultpage is static, so another scene can set it before loading to open level
		// selection here. It is then cleared so later loads fall back to ShowingPage.
		if (defaultpage != string.Empty) {
			ShowLevelSelection ();
			defaultpage = string.Empty;
		} else {
			// Only these four pages are restored at start.
			if (ShowingPage == Pages.Menu)
				ShowMenu ();
			if (ShowingPage == Pages.PlayerStats)
				ShowPlayerStats ();
			if (ShowingPage == Pages.LevelSelection)
				ShowLevelSelection ();
			if (ShowingPage == Pages.LevelComplete)
				ShowComplete ();
			// Runs only when defaultpage was empty.
			UpdateMissileText ();
		}
	}

	public void ShowRateGamePopup(string ratetxt){
		SharenRate.SetActive(true);
		// Relies on child order: child 1 of SharenRate is the rate panel and child 2 the share
		// panel, and child 1 of each holds the Text that receives the message.
		GameObject rateobj = SharenRate.transform.GetChild(1).gameObject;
		rateobj.SetActive(true);
		rateobj.transform.GetChild(1).GetComponent<Text>().text = ratetxt;
		SharenRate.transform.GetChild(2).gameObject.SetActive(false);
	}

	public void ShowShareGamePopup(string sharetxt){
		SharenRate.SetActive(true);
		SharenRate.transform.GetChild(1).gameObject.SetActive(false);
		GameObject shareobj = SharenRate.transform.GetChild(2).gameObject;
		shareobj.SetActive(true);
		shareobj.transform.GetChild(1).GetComponent<Text>().text = sharetxt;
	}

	public void OnShareClick(){
		FacebookHandler.Instance.Share();
		// Closes the popup half a second later through Invoke, which finds CloseRatenShare by
		// name.
		Invoke("CloseRatenShare",0.5f);
	}

	public void OnRateClick(){
		AdsManager.Instance.RateGame();
		SharenRate.SetActive(false);
	}

	public void CloseRatenShare(){
		SharenRate.SetActive(false);
	}

	public void ShowMissionFail ()
	{
		HideAll ();
		MissionFailPopup.SetActive (true);
	}

	public void ShowEnergyPopup ()
	{
		HideAll ();
		// HideAll does not touch ExtCanvas, so it is switched on explicitly.
		ExtCanvas.SetActive (true);
		EnergyPopup.SetActive (true);
	}

	public void HideEnergyPopup ()
	{
		EnergyPopup.SetActive (false);
	}

	public void ShowDisconnectPopup ()
	{
		if (DisconnectPopup)
			DisconnectPopup.SetActive (true);
	}

	public void HideDisconnectPopup ()
	{
		if (DisconnectPopup)
			DisconnectPopup.SetActive (false);
	}

	public void ShowSinglePlayer ()
	{
		HideAll ();
		ExtCanvas.SetActive (true);
		SinglePlayer.SetActive (true);
	}

	public void ShowPreviousPage ()
	{
		HideAll ();
		// Pops the newest history name and shows that page. Any name not listed, including pages
		// that are never pushed such as store or settings, falls back to the menu, and the chosen
		// Show method pushes its name again.
		string prpg = PopOutLast ();
		print ("Got PrevPage from Fun:" + prpg);
		if (prpg == "menu")
			ShowMenu ();
		else if (prpg == "modes")
			ShowModes ();
		else if (prpg == "avatarselection")
			ShowAvatarSelection ();
		else if (prpg == "levelselection")
			ShowLevelSelection ();
		else if (prpg == "multiplayer")
			ShowMultiPlayer ();
		else if (prpg == "upgrade")
			ShowUpgrade ();
		else
			ShowMenu ();
	}

	public void SetPrevPageAs (Pages page)
	{
		// Only sets PrevShowedPage; the history list read by ShowPreviousPage is unchanged.
		PrevShowedPage = page;
	}

	public void ShowUpgrade ()
	{
		HideAll ();
		Upgrade.SetActive (true);
		ShowingPage = Pages.Upgrade;
		if (blackbg)
			blackbg.SetActive (true);
		PushPage ("upgrade");
	}

	public void ShowModes ()
	{
		HideAll ();
		Modes.SetActive (true);
		ExtCanvas.SetActive (true);
		ShowingPage = Pages.Modes;
		if (blackbg)
			blackbg.SetActive (true);
		PushPage ("modes");
	}

	public void ShowMultiPlayer ()
	{
		HideAll ();
		ExtCanvas.SetActive (true);
		MultiPlayer.SetActive (true);
		ShowingPage = Pages.MultiPlayer;
		if (blackbg)
			blackbg.SetActive (true);
		PushPage ("multiplayer");
	}

	/// <summary>
	/// Neither this page nor Store or Settings is pushed onto the history.
	/// </summary>
	public void ShowCoinPurchases ()
	{
		HideAll ();
		CoinPurchases.SetActive (true);
		ShowingPage = Pages.CoinPurchase;
		ExtCanvas.SetActive (true);
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void ShowStore ()
	{
		HideAll ();
		Store.SetActive (true);
		ExtCanvas.SetActive (true);
		ShowingPage = Pages.Store;
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void ShowSettings ()
	{
		HideAll ();
		Settings.SetActive (true);
		ShowingPage = Pages.Settings;
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void ShowMenu ()
	{
		HideAll ();
		ExtCanvas.SetActive (true);
		Menu.SetActive (true);
		ShowingPage = Pages.Menu;
		if (blackbg)
			blackbg.SetActive (true);
		
		PushPage ("menu");
	}

	public void ShowAvatarSelection ()
	{
		HideAll ();
		ExtCanvas.SetActive (true);
		SelectAvatar.SetActive (true);
		ShowingPage = Pages.SelectAvatar;
		// The only Show method that turns the black backdrop off instead of on.
		if (blackbg)
			blackbg.SetActive (false);
		
		PushPage ("avatarselection");
	}

	public void ShowPractiseFailPage ()
	{
		HideAll ();
		practisefail.SetActive (true);
		// HideAll leaves MiniMap alone, so the map is hidden here explicitly.
		HideMap ();
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void HidePractiseFail ()
	{
		practisefail.SetActive (false);
	}

	public void ShowLoading ()
	{
		HideAll ();
		Loading.SetActive (true);
	}

	public void HideLoading ()
	{
		Loading.SetActive (false);
	}

	public void ShowHelp ()
	{
		HideAll ();
		if (Help)
			Help.SetActive (true);
	}

	public void ShowFail ()
	{
		HideAll ();
		LevelFail.SetActive (true);
	}

	public void ShowComplete ()
	{
		HideAll ();
		LevelComplete.SetActive (true);
	}

	public void ShowMap ()
	{
		MiniMap.SetActive (true);
	}

	public void HideMap ()
	{
		MiniMap.SetActive (false);
	}

	public void ShowPause ()
	{
		// Pause and the minimap are kept in opposite states: pausing hides the map and HidePause
		// shows it again.
		HideMap ();
		Pause.SetActive (true);
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void HidePause ()
	{
		ShowMap ();
		Pause.SetActive (false);
	}

	public void ShowPlayerStats ()
	{
		HideAll ();
		PlayerStats.SetActive (true);
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void HidePlayerStats ()
	{
		// Hides every panel HideAll covers, not just the stats page.
		HideAll ();
	}

	public void ShowShare ()
	{
		print ("showing share..");
		// Does not call HideAll, so the share panel opens on top of the current page.
		Share.SetActive (true);
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void HideShare ()
	{
		Share.SetActive (false);
	}

	public void ShowRankUp ()
	{
		Rankup.SetActive (true);
	}

	public void HideRankUp ()
	{
		Rankup.SetActive (false);
	}

	public void ShowLevelSelection ()
	{
		HideAll ();
		SelectLevel.SetActive (true);
		// Unlike most Show methods, this leaves ExtCanvas and blackbg unchanged.
		PushPage ("levelselection");
	}

	public void HideExt ()
	{
		ExtCanvas.SetActive (false);
	}

	public void ShowExt ()
	{
		ExtCanvas.SetActive (true);
		if (blackbg)
			blackbg.SetActive (true);
	}

	public void ActivateMissileLauncher ()
	{
		PlayerController.mainplayer.GetComponent<PlayerController> ().SetWeapon (7);
	}

	public void UpdateMissileText ()
	{
		if (Ingamemissilecount) {
			int missiles = GameManager.Missiles;
			// A count of zero or less shows +. Otherwise the count is padded to two digits, so 5
			// shows 05 and 123 shows 123.
			if (missiles <= 0)
				Ingamemissilecount.text = "+";
			else
				Ingamemissilecount.text = string.Format ("{0:00}", missiles);
		}
	}
}

/// <summary>
/// ShowingPage uses these values, set in the editor, to pick the start page. None is the initial
/// value of PrevShowedPage.
/// </summary>
public enum Pages
{
	Menu,
	Modes,
	SelectAvatar,
	Upgrade,
	MultiPlayer,
	CoinPurchase,
	Store,
	Settings,
	PlayerStats,
	LevelSelection,
	LevelComplete,
	None
}
