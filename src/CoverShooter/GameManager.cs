/*
 * Keeps game-wide progress in static fields and PlayerPrefs: per-level tallies that Awake resets,
 * plus stored coins, rank, item counts and an energy pool that refills with elapsed time. Energy
 * is read through the energy property, which stores MaxEnergies on first use. The refill clock is
 * a binary DateTime string written by SaveCurrentTime and read back by GetTimeDiff. PlayersKilled
 * changes the rank by comparing the stored kill count with rankkillercount, indexed by rank. In
 * the scene, CheckTarget schedules check, which prunes dead targets and, once none remain, stops
 * the camera, hides the player and shows the completion screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoverShooter
{
	public class GameManager : MonoBehaviour
	{
		public static GameManager instance;
		public static int enemieskilled;
		public static int headshots;
		public static float healthbonus;
		CharacterHealth playerhealth;
		ThirdPersonCamera tpc;
		/// <summary>
		/// Level goals. check drops entries that are destroyed or whose CharacterHealth is at zero,
		/// and the level counts as won once the list is empty.
		/// </summary>
		public List<GameObject> leveltargets=new List<GameObject>();//target
		public static int leveltotalcash=0;
		public static int currentlevel = 0;
		public static int currentweapon = 1;
		public static int currentchar = 1;
		public static int missilebullets = 0;
		public static bool Paused=false;

		public static int totalcash = 0;
		public static int rewardamt = 0;
		public static int KillCount{//to  manage Rank
			get{return PlayerPrefs.GetInt("GloryRankKillCount",0);}set{PlayerPrefs.SetInt ("GloryRankKillCount", value);}
		}
		/// <summary>
		/// Kills needed to leave each rank, indexed by rank number. Rank 10 needs 2 and rank 2
		/// needs 500. PlayersKilled never leaves rank 1, so index 1 only feeds the progress bar.
		/// </summary>
		static int[] rankkillercount=new int[]{0, 10000, 500, 300, 200, 150, 100, 20, 15, 5, 2};//for codelogic
		public static bool rankup = false;
		public static string PlayerName{
			get{return PlayerPrefs.GetString("PGSPlayerName",string.Empty);}set{PlayerPrefs.SetString ("PGSPlayerName", value);}
		}
		/// <summary>
		/// Adds no to the stored kills. When the total reaches the current rank's threshold, the
		/// rank moves one step toward 1 and the count resets to zero, so any surplus is dropped.
		/// Example: rank 10 with 1 stored kill and no = 3 gives 4, which is at least 2, so the rank
		/// becomes 9 and the count 0.
		/// </summary>
		public static void PlayersKilled(int no)
		{
			int kc = PlayerPrefs.GetInt ("GloryRankKillCount", 0);
			kc = kc + no;
			PlayerPrefs.SetInt ("GloryRankKillCount", kc);
			if (PlayerRank > 1 && kc >= rankkillercount [PlayerRank]) {
				PlayerRank = PlayerRank - 1;
				KillCount = 0;
				rankup = true;
			}
		}
		public static int PlayerRank{
			// A new player starts at rank 10, and ranks count down toward 1 as kills add up.
			get{return PlayerPrefs.GetInt("GloryPlayerRank",10);}set{PlayerPrefs.SetInt ("GloryPlayerRank", value);}
		}
		public static float GetRankProgress()
		{
			// This is the share of the current threshold already reached, used as an image fill.
			// Example: 1 kill at rank 10 gives 1/2 = 0.5.
			return (float)KillCount / rankkillercount [PlayerRank];
		}
		public static int Coins{
			get{return PlayerPrefs.GetInt ("LineOfControlCoins", 0);}set{PlayerPrefs.SetInt ("LineOfControlCoins", value);}
		}

		public static int Missiles{
			get{return PlayerPrefs.GetInt ("LineOfControlMissilesPurc", 3);}set{PlayerPrefs.SetInt ("LineOfControlMissilesPurc", value);}
		}
		//Misssiles
		public static int GetMissiles(int index)
		{
			// Three counts are kept as one stored int array that defaults to zeros. An index
			// outside the returned array throws.
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlMissileCunt", 0, 3);
			return amounts [index];
		}

		public static void SetMissiles(int index,int count)
		{
			// Setters read the whole array, change one slot and write it all back. Health and
			// jackets below work the same way.
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlMissileCunt", 0, 3);
			amounts [index] = count;
			PlayerPrefsX.SetIntArray ("LineOfControlMissileCunt", amounts);
		}
		//Health
		public static int GetHealth(int index)
		{
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlHealthCunt", 0, 3);
			return amounts [index];
		}

		public static void SetHealth(int index,int count)
		{
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlHealthCunt", 0, 3);
			amounts [index] = count;
			PlayerPrefsX.SetIntArray ("LineOfControlHealthCunt", amounts);
		}
		//Jackets
		public static int GetJackets(int index)
		{
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlJacketCunt", 0, 3);
			return amounts [index];
		}

		public static void SetJackets(int index,int count)
		{
			int[] amounts = PlayerPrefsX.GetIntArray ("LineOfControlJacketCunt", 0, 3);
			amounts [index] = count;
			PlayerPrefsX.SetIntArray ("LineOfControlJacketCunt", amounts);
		}

		public static int MaxEnergies = 10;
		public static int energy{
			get{
				// MaxEnergies is the default, and it is written on first access so that a new
				// player starts full.
				int enr = PlayerPrefs.GetInt ("LineOfGloryEnergies", MaxEnergies);
				if (!PlayerPrefs.HasKey ("LineOfGloryEnergies")) {
					PlayerPrefs.SetInt ("LineOfGloryEnergies", MaxEnergies);
				}
				return enr;
			}
		}

		public static void GetTimerEnergies()
		{
			System.TimeSpan timediff = GetTimeDiff ();
			// One energy is granted per full 5 minutes since the saved time, capped at
			// MaxEnergies. For example, 17 minutes gives 3.
			int count = (int)timediff.TotalMinutes / 5;
			if (count > MaxEnergies) {
				count = MaxEnergies;
			}
			for (int i = 0; i < count; i++) {
				AddEnergy ();
				// Each pass moves the saved time to now, so the counted minutes are not counted
				// again. Leftover minutes (2 in the example) are dropped, and with count 0 the
				// saved time stays as it was.
				SaveCurrentTime ();
			}
			print ("Added energies:" + count);
		}

		public static void DeductEnergy()
		{
			// energy is read again after the decrement. If this step leaves it at 0, or it was
			// already 0, the refill clock restarts from now.
			if (energy > 0) {
				PlayerPrefs.SetInt ("LineOfGloryEnergies", energy - 1);
			}
			if (energy <= 0) {
				SaveCurrentTime ();
			}
		}

		public static void AddEnergy()
		{
			if (energy < MaxEnergies) {
				PlayerPrefs.SetInt ("LineOfGloryEnergies", energy + 1);
			}
		}

		public static void SaveCurrentTime()
		{
			System.DateTime dt = System.DateTime.Now;
			PlayerPrefs.SetString ("LineOfGloryLastTime", dt.ToBinary ().ToString ());
		}

		public static System.TimeSpan GetTimeDiff()
		{
			// When no time is stored, the default is now and now is then saved, so the first call
			// returns about zero.
			string tstamp = PlayerPrefs.GetString ("LineOfGloryLastTime", System.DateTime.Now.ToBinary ().ToString ());
			if (!PlayerPrefs.HasKey ("LineOfGloryLastTime")) {
				SaveCurrentTime ();
			}
			// ToBinary and FromBinary keep the DateTime kind, so the stored local time subtracts
			// correctly from Now.
			long dtt = System.Convert.ToInt64 (tstamp);
			System.DateTime dt = System.DateTime.FromBinary (dtt);
			System.TimeSpan ts = System.DateTime.Now - dt;
			return ts;
		}
		// Use this for initialization
		void Awake () {
			// Per-level tallies are cleared each time a GameManager awakes, and instance points to
			// the latest one.
			instance = this;
			enemieskilled = 0;
			headshots = 0;
			healthbonus = 0;
			leveltotalcash = 0;
		}

		void Start () {
			// This needs a PlayerController with a CharacterHealth and a ThirdPersonCamera in the
			// scene, or the lines that follow throw.
			playerhealth=FindObjectOfType<PlayerController> ().gameObject.GetComponent<CharacterHealth> ();
			tpc = FindObjectOfType<ThirdPersonCamera> ();
			tpc.stopped = false;
		}

		public void CheckTarget()
		{
			// check runs two seconds later, and each call schedules its own check.
			Invoke ("check", 2f);
		}
		void check()
		{
			// The loop walks backward so that RemoveAt does not shift entries still to be visited.
			// Destroyed objects compare equal to null. Targets without a CharacterHealth stay in
			// the list until they are destroyed.
			for (int i = leveltargets.Count - 1; i >= 0; i--) {
				//destroyed
				if (leveltargets [i] == null) {
					leveltargets.RemoveAt (i);
					continue;
				}
				if (leveltargets [i].GetComponent<CharacterHealth> ()) {

					if (leveltargets [i].GetComponent<CharacterHealth> ().Health <= 0) {
						leveltargets.RemoveAt (i);
					}
				}
			}
			// This also fires on the first check if the list started empty.
			if (leveltargets.Count == 0) {
				//success
				tpc.stopped = true;
				playerhealth.gameObject.SetActive (false);
				// The player's remaining health is kept in healthbonus at the moment of success.
				healthbonus = playerhealth.Health;
				UIManager.obj.ShowComplete ();
			}
		}

		public void HeroDead()
		{
			// Only the camera is frozen; the player and the targets are left as they are.
			tpc.stopped = true;
		}
	}
}
