/*
 * Runs the character selection screen: a carousel of five characters, each with a price, stat bars
 * and an unlock rule. Lock flags live in a PlayerPrefs bool array and completed-video counts in an
 * int array. OnEnable shows the current character, refills the board and starts ShowBoard, which
 * animates the widgets in and only then sets enablebtns, so most button handlers do nothing until
 * the intro finishes. Every selection change goes through ChangeCharacterDetailsOnBoard to rebuild
 * text and buttons from the stored locks, and LateUpdate eases the three stat sliders toward the
 * selected character's values. Purchases, ad rewards and the share reward all rewrite the same
 * lock array and then refresh the board.
 */
using UnityEngine;
using System.Collections;
using CoverShooter;
using UnityEngine.UI;

namespace CoverShooter
{
    public class SelectAvatar : MonoBehaviour
    {
        private int CurrentSlider;

        /// <summary>
        /// 1-based character number (1 to 5); every per-character array below is read at
        /// selectedchar - 1.
        /// </summary>
        private int selectedchar = 1;

        /// <summary>
        /// The arrays below are parallel and indexed 0 to 4, so entry i describes character i + 1.
        /// </summary>
        private string[] CharacterNames = { "Simon" , "Alex" , "Jason" , "Travers" , "Jake" };
        /// <summary>
        /// Coin price per character; index 0 costs nothing and is also forced to unlocked wherever
        /// the locks are read.
        /// </summary>
        private int[] costs = {0 , 5000 ,15000 , 25000 , 50000 };

        private float[] AimsValues = { 0.25f , 0.45f , 0.65f , 0.85f , 1.0f };
        private float[] SkillsValues = { 0.45f, 0.70f, 0.35f, 0.70f, 1.0f };
        private float[] DifenceValues = { 0.25f, 0.70f, 0.65f, 0.85f, 1.0f };

        /// <summary>
        /// Rewarded videos needed to unlock each character; only entries above 0 show the
        /// watch-videos panel.
        /// </summary>
        private int[] watchVideosToUnlock = { 0, 0, 50, 0, 0 };
        /// <summary>
        /// PlayerPrefs key for the per-character count of completed rewarded videos.
        /// </summary>
        private string watchedVideosPlayerprefs = "VideosWatchedCharacters";
        /// <summary>
        /// PlayerPrefs key for the per-character lock flags; UnlockAllChars writes the same key as
        /// a literal, so both must change together.
        /// </summary>
        private string lockedCharsPlayerprefs = "LineOfGloryCharacetes";

        private float delay = 0.05f;
        /// <summary>
        /// Lerp speed factor for the stat sliders in LateUpdate.
        /// </summary>
        private float valueSpeed = 4f;

        public CharSelector charr;
        [Header("Canvas")]
        public Image BoardBg;
        public Image TitleHead;
        public GameObject[] Sliders;
        public GameObject DescriptionBoard;
        public GameObject PlayButton;
        public Text Title;
        public Text coinsavailable;
        public Text characterCost;
        public Text watchVideosText;
        public Text buyrselecetText;
        public GameObject watchVideosObj;
        public Slider AimSlider;
        public Slider SkilsSlider;
        public Slider DefenceSlider;
        public Camera Cam;
        public Canvas rendercanvas;
        public GameObject SoundObj;
        public GameObject TopGlow, BottomGlow;

        public static SelectAvatar Instance;

        /// <summary>
        /// Gate for the button handlers; false from OnEnable until ShowBoard has finished its
        /// animation.
        /// </summary>
        private bool enablebtns = false;
        /// <summary>
        /// Shown only while character 2 is locked, in place of the buy/select button; hidden for
        /// every other case.
        /// </summary>
        public GameObject fshre;

        void Awake()
        {
            Instance = this;
            // Keeps the coin label current when AdsManager reports added coins; removed in
            // OnDestroy so the static event does not keep calling a destroyed screen.
            AdsManager.CoinsAddedEvent += UpdateCoinsText;

            fshre.SetActive(false);
            // Shows the parent object of the buy/select label, which ChangeCharacterDetailsOnBoard
            // may hide for character 2.
            buyrselecetText.transform.parent.gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            AdsManager.CoinsAddedEvent -= UpdateCoinsText;
        }

        public void UpdateCoinsText(int totalCoins)
        {
            coinsavailable.text = totalCoins.ToString();
        }

        void OnEnable()
        {
            // Locks the buttons again each time the screen opens; ShowBoard unlocks them at the
            // end of its animation.
            enablebtns = false;
            SoundObj.SetActive(true);
            charr.ShowCharNo(selectedchar);
            ChangeCharacterDetailsOnBoard(selectedchar);
            // Hides the board widgets and starts ShowBoard, so they animate in on every opening.
            HideBoard();
            // The glow bars slide in from 500 units left and right in local space over half a
            // second.
            iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time", 0.5f, "easeType", iTween.EaseType.linear, "islocal", true));
            iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", 0.5f, "easeType", iTween.EaseType.linear, "islocal", true));

            rendercanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            coinsavailable.text = GameManager.Coins.ToString();
        }

        public void OnCashClick()
        {
            if (!enablebtns)
                return;

            UIManager.obj.HideExt();

            // Records this page as the previous one before switching, so the coin store can return
            // here.
            UIManager.obj.SetPrevPageAs(Pages.SelectAvatar);
            UIManager.obj.HideAll();
            UIManager.obj.ShowCoinPurchases();
        }

        void ChangeCameraNearValue(float value)
        {
            Cam.nearClipPlane = value;
        }

        void HideBoard()
        {
            BoardBg.gameObject.SetActive(false);
            TitleHead.gameObject.SetActive(false);

            for (int count = 0; count < Sliders.Length; count++)
            {
                Sliders[count].SetActive(false);
            }

            PlayButton.SetActive(false);

            // The widgets must be hidden before this coroutine starts, because it reactivates and
            // animates each one in turn.
            StartCoroutine(ShowBoard());
        }


        /// <summary>
        /// Reveals board, title, sliders, description and play button in sequence; with three
        /// sliders enablebtns turns true about 0.25 + 0.15 + 0.3 + 0.1 + 0.1 = 0.9 seconds after
        /// start.
        /// </summary>
        IEnumerator ShowBoard()
        {
            yield return new WaitForSeconds(0.25f);

            BoardBg.gameObject.SetActive(true);

            iTween.ScaleFrom(BoardBg.gameObject, iTween.Hash("y", 0, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack));

            yield return new WaitForSeconds(0.15f);

            TitleHead.gameObject.SetActive(true);

            iTween.ScaleFrom(TitleHead.gameObject, iTween.Hash("x", 0, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack));

            for (int count = 0; count < Sliders.Length; count++)
            {
                Sliders[count].SetActive(true);
                // Each slider slides in from 0.1 units to the side, 0.1 seconds after the previous
                // one.
                iTween.MoveFrom(Sliders[count], iTween.Hash("x", Sliders[count].transform.position.x + 0.1f, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));

                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0.1f);

            // The description board is active only for locked characters, so it is animated only
            // then.
            if (DescriptionBoard.activeSelf)
            {
                iTween.ScaleFrom(DescriptionBoard, iTween.Hash("x", 0, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack));
            }
            yield return new WaitForSeconds(0.1f);

            PlayButton.SetActive(true);
            iTween.ScaleFrom(PlayButton, iTween.Hash("x", 0, "time", 0.35f, "easeType", iTween.EaseType.easeOutBack));

            // Last step: button handlers start responding only now.
            enablebtns = true;
        }

        public void SelChar(int no)
        {
            MyNetworkManager.selectedHeroIndex = no;
        }

        /// <summary>
        /// Acts as select for an unlocked character and as buy for a locked one.
        /// </summary>
        public void OnNextClick()
        {
            if (!enablebtns)
                return;

            // Locks are read with true as the default, so a character counts as locked until a
            // false has been stored for it.
            bool[] locks = PlayerPrefsX.GetBoolArray(lockedCharsPlayerprefs, true, 5);

            // Character 1 is always treated as unlocked, whatever is stored.
            locks[0] = false;

            // Unlocked: route by game mode; singleplayer goes to level selection, or to the Intro
            // scene while the LineOfGloryIntro key is absent; multiplayer goes to the upgrade
            // page; practise does nothing.
            if (!locks[selectedchar - 1])
            {
                UIManager.obj.SetPrevPageAs(Pages.SelectAvatar);
                if (ModeSelect.selectedmode == "singleplayer")
                {
                    UIManager.obj.SetPrevPageAs(Pages.SelectAvatar);

                    if (PlayerPrefs.HasKey("LineOfGloryIntro"))
                    {
                        UIManager.obj.ShowLevelSelection();
                    }
                    else
                    {
                        ShowIntro();
                    }

                }

                else if (ModeSelect.selectedmode == "multiplayer")
                {
                    UIManager.obj.SetPrevPageAs(Pages.SelectAvatar);

                    UIManager.obj.ShowUpgrade();
                }
                else if (ModeSelect.selectedmode == "practise")
                {

                }
            }
            else
            {
                // Buy path, e.g. character 3 with 20000 coins: 20000 >= costs[2] = 15000, so it
                // unlocks and leaves 5000 coins.
                if (GameManager.Coins >= costs[selectedchar - 1])
                {
                    locks[selectedchar - 1] = false;
                    GameManager.Coins -= costs[selectedchar - 1];
                    // Saved before refreshing, because ChangeCharacterDetailsOnBoard reads the
                    // locks back from PlayerPrefs.
                    PlayerPrefsX.SetBoolArray(lockedCharsPlayerprefs, locks);

                    // Redraws the board so the bought character now shows SELECT.
                    ChangeCharacterDetailsOnBoard(selectedchar);

                    coinsavailable.text = GameManager.Coins.ToString();
                }
                else
                {
                    AdsManager.Instance.ShowToast("You don't have enough coins");
                    print("no sufficent cash");
                }
            }
        }

        /// <summary>
        /// Share reward: clears the stored locks of characters 1 and 2 and refreshes the board.
        /// </summary>
        void UnlockShare()
        {
            bool[] locks = PlayerPrefsX.GetBoolArray(lockedCharsPlayerprefs, true, 5);

            locks[0] = false;
            locks[1] = false;

            PlayerPrefsX.SetBoolArray(lockedCharsPlayerprefs, locks);
            ChangeCharacterDetailsOnBoard(selectedchar);
        }

        void ShowIntro()
        {
            if (!enablebtns)
                return;

            // Replaces the whole scene with the Intro scene.
            Application.LoadLevel("Intro");
        }

        public void OnBackPress()
        {
            if (!enablebtns)
                return;

            // Hides this screen, returns to mode selection and turns the screen's sound object
            // off.
            gameObject.SetActive(false);
            UIManager.obj.ShowModes();
            SoundObj.SetActive(false);
        }

        public void SelectCurrentChar()
        {
            GameManager.currentchar = selectedchar;
        }

        /// <summary>
        /// Steps forward one character, clamped at 5 with no wrap-around, and keeps
        /// GameManager.currentchar in step.
        /// </summary>
        public void OnNextCharClick()
        {
            if (!enablebtns)
                return;

            selectedchar++;

            if (selectedchar > 5)
                selectedchar = 5;

            charr.ShowCharNo(selectedchar);

            GameManager.currentchar = selectedchar;
            ChangeCharacterDetailsOnBoard(selectedchar);
        }

        public void OnWatchVideoClick()
        {
            if (!enablebtns)
                return;

            // The reward comes back through WatchedVideoSuccessfully, which unlocks the selected
            // character once enough videos are counted.
            AdsManager.Instance.ShowRewardedVideo(RewardType.UnlockCharacter);
        }

        /// <summary>
        /// Starts the share, then unlocks through UnlockShare 3 seconds later, but only if the
        /// device reports some network reachability at the moment of the click.
        /// </summary>
        public void OnFShareToUnlock()
        {
            FacebookHandler.Instance.Share();

            if(Application.internetReachability!= NetworkReachability.NotReachable)
            Invoke("UnlockShare",3f);
        }

        /// <summary>
        /// Counts one completed video for the selected character and unlocks it once the count
        /// reaches the requirement, e.g. character 3 needs 50, so the 50th video unlocks it;
        /// characters needing 0 unlock on their first video.
        /// </summary>
        public void WatchedVideoSuccessfully()
        {
            int[] charactersWatchedVideos = PlayerPrefsX.GetIntArray(watchedVideosPlayerprefs, 0, 5);

            charactersWatchedVideos[selectedchar - 1]++;

            PlayerPrefsX.SetIntArray(watchedVideosPlayerprefs, charactersWatchedVideos);

            if (watchVideosToUnlock[selectedchar - 1] <= charactersWatchedVideos[selectedchar - 1])
            {
                bool[] locks = PlayerPrefsX.GetBoolArray(lockedCharsPlayerprefs, true, 5);

                locks[selectedchar - 1] = false;

                PlayerPrefsX.SetBoolArray(lockedCharsPlayerprefs, locks);
            }

            ChangeCharacterDetailsOnBoard(selectedchar);
        }

        /// <summary>
        /// Static so it can run without an open screen; clears all five stored locks.
        /// </summary>
        public static void UnlockAllChars()
        {
            bool[] locks = PlayerPrefsX.GetBoolArray("LineOfGloryCharacetes", true, 5);
            for (int count = 0; count < 5; count++)
            {
                locks[count] = false;
            }
            PlayerPrefsX.SetBoolArray("LineOfGloryCharacetes", locks);
        }

        /// <summary>
        /// Steps back one character, clamped at 1.
        /// </summary>
        public void OnPrevCharClick()
        {
            if (!enablebtns)
                return;

            selectedchar--;

            if (selectedchar < 1)
                selectedchar = 1;

            charr.ShowCharNo(selectedchar);

            GameManager.currentchar = selectedchar;
            ChangeCharacterDetailsOnBoard(selectedchar);
        }

        /// <summary>
        /// Takes the 1-based character number and rebuilds title, buy/select label, price, video
        /// panel and share button from the stored locks.
        /// </summary>
        void ChangeCharacterDetailsOnBoard(int No)
        {
            buyrselecetText.transform.parent.gameObject.SetActive(true);
            bool[] locks = PlayerPrefsX.GetBoolArray(lockedCharsPlayerprefs, true, 5);

            locks[0] = false;

            // Converts to the 0-based array index.
            No--;

            delay = 0.1f;

            Title.text = CharacterNames[No];

            // Locked: show BUY with the price, plus the video panel when videos are required.
            if (locks[No])
            {
                buyrselecetText.text = "BUY";
                DescriptionBoard.SetActive(true);
                characterCost.text = costs[No].ToString();

                if (watchVideosToUnlock[No] > 0)
                {
                    watchVideosObj.SetActive(true);
                    // Remaining videos = required minus watched, e.g. 50 - 12 = 38 gives "Watch 38
                    // videos to unlock".
                    watchVideosText.text = "Watch " + (watchVideosToUnlock[No] - PlayerPrefsX.GetIntArray(watchedVideosPlayerprefs, 0, 5)[No]) + " videos to unlock";
                }
                else
                {
                    watchVideosObj.SetActive(false);
                }
            }
            else
            {
                buyrselecetText.text = "SELECT";
                DescriptionBoard.SetActive(false);
                watchVideosObj.SetActive(false);
            }

            // Character 2 overrides the above: while locked its buy/select button is replaced by
            // the share button, and its description board stays hidden either way.
            if (No == 1)
            {
                if (locks[1])
                {
                    buyrselecetText.transform.parent.gameObject.SetActive(false);
                    fshre.SetActive(true);
                    DescriptionBoard.SetActive(false);
                }
                else
                {
                    buyrselecetText.transform.parent.gameObject.SetActive(true);
                    fshre.SetActive(false);
                    DescriptionBoard.SetActive(false);
                }
            }
            else
            {
                fshre.SetActive(false);
            }
        }

        /// <summary>
        /// Moves each stat bar Time.deltaTime * 4 of the remaining gap per frame, about 6.7% at 60
        /// fps, so a change from 0.25 to 0.45 moves about 0.013 on the first frame and settles over
        /// roughly a second.
        /// </summary>
        void LateUpdate()
        {
            AimSlider.value = Mathf.Lerp(AimSlider.value, AimsValues[selectedchar - 1], Time.deltaTime * valueSpeed);
            SkilsSlider.value = Mathf.Lerp(SkilsSlider.value, SkillsValues[selectedchar - 1], Time.deltaTime * valueSpeed);
            DefenceSlider.value = Mathf.Lerp(DefenceSlider.value, DifenceValues[selectedchar - 1], Time.deltaTime * valueSpeed);
        }
    }
}
