/*
 * Drives the mission map: it shows mission icons as locked or open from a ten-entry PlayerPrefs
 * lock array, opens a detail popup for a clicked mission and types its description out letter by
 * letter before revealing the reward and start button. Opening a mission sets
 * GameManager.currentlevel and rewardamt, which the start and reload paths use. On enable it can
 * also restart the current mission as a network host when MFail asks for a reload, and after a
 * level-complete page it schedules share and rate prompts for listed levels. The static helpers
 * edit the same lock array without needing an instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using CoverShooter;

namespace CoverShooter
{
    public class SelectLevel : MonoBehaviour
    {
        public Sprite lock_icn;
        public Sprite unlock_icn;
        public GameObject[] icons;
        [Header("DetailPopup")]
        public GameObject popup;
        public Text missionno;
        public Text rewardamtt;
        public Text description;
        public Text coinsavailable;


        /// <summary>
        /// Last mission number opened in the popup, 1-based.
        /// </summary>
        public static int _openedlevel;

        public GameObject startbtn;
        public GameObject rewardtxt;

        /// <summary>
        /// Per-mission data, indexed by mission number - 1.
        /// </summary>
        public MissionDetails[] _missiondetails;


        void OnEnable()
        {
            popup.SetActive(false);

            coinsavailable.text = GameManager.Coins.ToString();

            // Runs on every opening, since missions may have been unlocked while the map was
            // hidden.
            SetLockCheck();

            // Reload request: starts a host whose online scene is "Mission" + currentlevel, e.g.
            // "Mission4"; the flag is cleared so it fires once.
            if (MFail._reloadlevel)
            {
                UIManager.obj.ShowLoading();
                MFail._reloadlevel = false;
                NetworkManager.singleton.onlineScene = "Mission" + GameManager.currentlevel;
                NetworkManager.singleton.StartHost();
                UIManager.obj.ShowLoading();
            }

            // Subscribed here and removed in OnDisable, so coin updates reach the map only while
            // it is enabled.
            AdsManager.CoinsAddedEvent += UpdateCoinsText;
            if (LevelComplete.pagedisplayed)
            {
                // Both prompts run one second later; each checks its own level list, so both can
                // appear for the same level.
                Invoke("ShowShare", 1f);
                Invoke("ShowRate", 1f);
                LevelComplete.pagedisplayed = false;
            }
        }

        void ShowShare()
        {
            foreach(int count in AdsManager.Instance.shareLevels)
            {
                if(GameManager.currentlevel==count)
                {
                    UIManager.obj.ShowShareGamePopup(AdsManager.Instance.shareMessage);
                    break;
                }
            }
        }

        void ShowRate()
        {
            foreach(int count in AdsManager.Instance.rateLevels)
            {
                if(GameManager.currentlevel==count && !AdsManager.Instance.IsRated)
                {
                    UIManager.obj.ShowRateGamePopup(AdsManager.Instance.rateMessage);
                    break;
                }
            }
        }

        void OnDisable()
        {
            AdsManager.CoinsAddedEvent -= UpdateCoinsText;
        }

        public void UpdateCoinsText(int totalCoins)
        {
            coinsavailable.text = totalCoins.ToString();
        }

        public void FreeCash()
        {
            UIManager.obj.ShowShare();
        }

        public void OnMoreClick()
        {
            AdsManager.Instance.ShowMoreGames();
        }

        public void OnIconClick(int levno)
        {
            ShowPopup(levno);
        }

        private void SetLockCheck()
        {
            // Ten mission flags that default to locked; mission 1 is always treated as open.
            bool[] locks = PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10);

            locks[0] = false;

            // Child 0 of each icon holds the lock or open sprite and child 1 the number label;
            // locked icons keep their label and get a disabled Button.
            for (int count = 0; count < locks.Length; count++)
            {
                if (locks[count])
                {
                    icons[count].transform.GetChild(0).GetComponent<Image>().sprite = lock_icn;
                    icons[count].GetComponent<Button>().enabled = false;
                }

                else
                {
                    icons[count].transform.GetChild(0).GetComponent<Image>().sprite = unlock_icn;
                    // Shows the 1-based mission number, e.g. index 2 gets "3".
                    icons[count].transform.GetChild(1).GetComponent<Text>().text = (count + 1).ToString();
                    icons[count].GetComponent<Button>().enabled = true;
                }
            }
        }

        public void UnlockAllMissions()
        {
            Purchaser.Instance.BuyProductID(9);
        }

        /// <summary>
        /// Takes a 1-based mission number, so UnlockLevel(4) clears index 3; mission 1 is cleared
        /// each time as well.
        /// </summary>
        public static void UnlockLevel(int no)
        {
            bool[] locks = PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10);
            locks[0] = false;
            locks[no - 1] = false;
            PlayerPrefsX.SetBoolArray("LineOfGloryLocks", locks);
        }

        public static void UnlockAllLevels()
        {
            bool[] locks = PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10);
            for (int count = 0; count < locks.Length; count++)
            {
                locks[count] = false;
            }
            PlayerPrefsX.SetBoolArray("LineOfGloryLocks", locks);
        }

        void ShowPopup(int lno)
        {
            // Set first, so the start and reload paths use this mission.
            GameManager.currentlevel = lno;

            popup.SetActive(true);
            MissionDetails md = _missiondetails[lno - 1];
            missionno.text = "MISSION " + md.levelno;
            // Cleared here because DisplayText appends to it one character at a time.
            description.text = string.Empty;
            rewardamtt.text = md.rewardamt.ToString();
            GameManager.rewardamt = md.rewardamt;

            iTween.ScaleFrom(popup.transform.GetChild(0).gameObject, iTween.Hash("y", 0, "time", 0.5));
            iTween.ScaleFrom(popup.transform.GetChild(1).gameObject, iTween.Hash("y", 0, "time", 0.5, "delay", 0.25f, "easeType", iTween.EaseType.easeOutBack));

            _openedlevel = lno;
            // Start button and reward text stay hidden until the description finishes typing.
            startbtn.SetActive(false);
            rewardtxt.SetActive(false);
            StartCoroutine(DisplayText(md.mission_description));
        }

        /// <summary>
        /// Waits 1 second, then appends one character per wait of at least 0.01 s; a 200-character
        /// text takes at least 1 + 2 + 0.5 + 0.2 = 3.7 seconds before the start button shows.
        /// </summary>
        IEnumerator DisplayText(string txt)
        {
            yield return new WaitForSeconds(1f);

            for (int count = 0; count < txt.Length; count++)
            {
                description.text += txt[count];

                // Needs an RPlayer on this same GameObject with ParallelClip1 assigned.
                GetComponent<RPlayer>().PlayClip1();

                yield return new WaitForSeconds(0.01f);
            }

            yield return new WaitForSeconds(0.5f);

            rewardtxt.SetActive(true);
            iTween.ScaleFrom(rewardtxt, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easeType" , iTween.EaseType.easeOutBack));

            yield return new WaitForSeconds(0.2f);

            startbtn.SetActive(true);
            iTween.ScaleFrom(startbtn, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
        }

        public void ShowIntro()
        {
            Application.LoadLevel("Intro");
        }

        public void OnPopupPlayClick()
        {
            // Records level selection as the previous page so the upgrade page can return here.
            UIManager.obj.SetPrevPageAs(Pages.LevelSelection);
            UIManager.obj.ShowUpgrade();
        }



        public void OnPopupCloseClick()
        {
            // Stops the typing coroutine so it no longer appends into the closed popup or into a
            // later one.
            StopAllCoroutines();
            popup.SetActive(false);
        }

        public void OnBackClick()
        {
            UIManager.obj.HideAll();
            UIManager.obj.ShowModes();
        }
    }
}
