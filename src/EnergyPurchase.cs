/*
 * Drives the energy refill popup. On enable it shows coins and energy, enables each offer only if
 * that many energies still fit below MaxEnergies, and starts a countdown that runs once a second.
 * The countdown uses GameManager's saved refill time and grants timed energies once 30 minutes
 * have passed. Coin offers add energy through AddEnergy and deduct coins, while the video offer
 * passes control to AdsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyPurchase : MonoBehaviour {
	public Text energylifes;
	public Text timer;
	public Text coinsavailable;
	public Button vidbtn;
	public Button get4btn; 
	public Button get8btn;
	public GameObject popup;
	// Use this for initialization
	public void OnEnable () {
		coinsavailable.text = CoverShooter.GameManager.Coins.ToString ();
		energylifes.text = CoverShooter.GameManager.energy + "/" + CoverShooter.GameManager.MaxEnergies;
		int currentenergy = CoverShooter.GameManager.energy;
		// Example with MaxEnergies 10 and 6 energy: the video button (needs at most 9) and the
		// 4-pack (at most 6) are enabled, but the 8-pack (at most 2) is not.
		if(currentenergy <= CoverShooter.GameManager.MaxEnergies - 1)
		{
			vidbtn.interactable = true;
		}else
		{
			vidbtn.interactable = false;
		}
		if(currentenergy <= CoverShooter.GameManager.MaxEnergies - 4)
		{
			get4btn.interactable = true;
		}else{
			get4btn.interactable = false;
		}
		if(currentenergy <= CoverShooter.GameManager.MaxEnergies - 8)
		{
			get8btn.interactable = true;
		}else
		{
			get8btn.interactable = false;
		}
		iTween.ScaleFrom (popup, iTween.Hash ("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutBack, "time", 0.5f));
		if (currentenergy < CoverShooter.GameManager.MaxEnergies) {
			GetTime ();
		} else {
			energylifes.text = CoverShooter.GameManager.energy + "/" + CoverShooter.GameManager.MaxEnergies;
			timer.text = "FULL";
		}
	}

	void GetTime()
	{
		System.TimeSpan timediff = CoverShooter.GameManager.GetTimeDiff ();
		int maxsecs = 1800;
		int timetaken = (int)timediff.TotalSeconds;
		// Example: 125 s elapsed leaves 1675 s, shown as 27:55.
		int timeleft = maxsecs - timetaken;
		print ("Got timer.." + timetaken + " gt:" + timeleft);
		if (timetaken >= maxsecs) {
			// GetTimerEnergies grants one energy per 5 minutes, so 30 minutes gives 6 before the
			// cap. The clock then restarts and the display shows 30:00.
			CoverShooter.GameManager.GetTimerEnergies ();
			energylifes.text = CoverShooter.GameManager.energy + "/" + CoverShooter.GameManager.MaxEnergies;
			CoverShooter.GameManager.SaveCurrentTime ();
			timeleft = maxsecs;
		}
		timer.text = string.Format ("{0:00}", (timeleft / 60)) + ":" + string.Format ("{0:00}", (timeleft % 60));
		if (CoverShooter.GameManager.energy < CoverShooter.GameManager.MaxEnergies) {
			// Reschedules itself each second until energy is full, and then shows FULL instead.
			Invoke ("GetTime", 1f);
		} else {
			energylifes.text = CoverShooter.GameManager.energy + "/" + CoverShooter.GameManager.MaxEnergies;
			timer.text = "FULL";
		}
	}

	public void OnCloseClick()
	{
		UIManager.obj.ShowPreviousPage ();
	}

	public void On2EnergyPurchase()
	{
		print ("Called to show video.. for energy..");
		// This only requests the rewarded video; no energy is added here.
		AdsManager.Instance.ShowRewardedVideo (RewardType.GetEnergy);
	}

	public void On4EnergyPurchase()
	{
		// More than 10000 coins are needed, so exactly 10000 is refused. AddEnergy stops at
		// MaxEnergies.
		if (CoverShooter.GameManager.Coins > 10000) {
			for (int i = 0; i < 4; i++) {
				CoverShooter.GameManager.AddEnergy ();
			}
			CoverShooter.GameManager.Coins -= 10000;
		} else if(AdsManager.Instance){
			AdsManager.Instance.ShowToast ("No Sufficient Cash");
		}
	}

	public void On8EnergyPurchase()
	{
		if (CoverShooter.GameManager.Coins > 15000) {
			for (int i = 0; i < 8; i++) {
				CoverShooter.GameManager.AddEnergy ();
			}
			CoverShooter.GameManager.Coins -= 15000;
		} else if(AdsManager.Instance){
			AdsManager.Instance.ShowToast ("No Sufficient Cash");
		}
	}
}
