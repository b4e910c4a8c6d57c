/*
 * Builds the level-complete summary each time this panel is enabled. It pauses the game, hides the
 * player, and works out stars, rank icon, play time and coin rewards from state held in
 * GameManager, PlayerController and FailPopup. The earned coins are added to GameManager.Coins,
 * the next level is unlocked, and a score is pushed to the leaderboard. Panels and stars then
 * slide or pop in on staggered iTween delays. While enabled it listens to
 * AdsManager.CoinsAddedEvent so that rewarded-video coins refresh the cash label, and OnDisable
 * removes that handler.
 */
using UnityEngine;
using CoverShooter;
using UnityEngine.UI;

namespace CoverShooter
{
    public class LevelComplete : MonoBehaviour
    {

        public Text cash;
        public GameObject star1;
        public GameObject star2;
        public GameObject star3;
        /// <summary>
        /// Star count: one is given for finishing, and one more when the player ends with at least
        /// 50 health.
        /// </summary>
        int gainedstars;

        public Text timeplayed;
        public Text enemieskilled;
        public Text enemycash;
        public Text totalearned;
        public Text playerhealth;
        public Text playerhealthbonus;
        public Text reward;
        public Image CurrentRank;
        public Sprite[] achievementicons;
        public Text rankdisplay;

        public static bool pagedisplayed = false;

        public GameObject[] animated;

        private void OnEnable()
        {
            GameManager.Paused = true;
            PlayerController.mainplayer.SetActive(false);



            gainedstars += 1;

            if (PlayerController.mainplayer.GetComponent<CharacterHealth>().Health >= 50)
            {
                gainedstars += 1;
            }

            // All three stars start hidden so that only the earned ones appear.
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);

            if (gainedstars == 1)
            {
                star1.SetActive(true);
                // ScaleFrom grows each star from zero size. The delays of 2.0, 2.2 and 2.4 seconds
                // make the stars pop in one after another, after the last panel has started
                // sliding in at 1.7 s.
                iTween.ScaleFrom(star1, iTween.Hash("x", 0, "y", 0, "delay", 2f, "easeType", iTween.EaseType.easeOutBack));
            }
            else if (gainedstars == 2)
            {
                star1.SetActive(true);
                star2.SetActive(true);
                iTween.ScaleFrom(star1, iTween.Hash("x", 0, "y", 0, "delay", 2f, "easeType", iTween.EaseType.easeOutBack));
                iTween.ScaleFrom(star2, iTween.Hash("x", 0, "y", 0, "delay", 2.2f, "easeType", iTween.EaseType.easeOutBack));
            }
            else if (gainedstars == 3)
            {
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);
                iTween.ScaleFrom(star1, iTween.Hash("x", 0, "y", 0, "delay", 2f, "easeType", iTween.EaseType.easeOutBack));
                iTween.ScaleFrom(star2, iTween.Hash("x", 0, "y", 0, "delay", 2.2f, "easeType", iTween.EaseType.easeOutBack));
                iTween.ScaleFrom(star3, iTween.Hash("x", 0, "y", 0, "delay", 2.4f, "easeType", iTween.EaseType.easeOutBack));
            }

            int currentrank = GameManager.PlayerRank;
            rankdisplay.text = string.Format("{0:00}", currentrank);
            // Icons are indexed in reverse of rank: rank 10 uses element 0 and rank 1 uses element
            // 9, so the array needs at least 11 minus the rank elements.
            CurrentRank.sprite = achievementicons[10-currentrank];

            //displaying time played
            PlayerController.starttime = Time.time - PlayerController.starttime;
            // starttime now holds elapsed seconds rather than the start time. For example, 125
            // seconds gives 2.08 minutes and is shown as "02:05".
            float minutes = PlayerController.starttime / 60.0f;
            // The elapsed time and its formatted text are also stored in FailPopup's static
            // fields.
            FailPopup.playedtime = PlayerController.starttime;
            FailPopup.timeplayed = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(minutes), Mathf.FloorToInt(PlayerController.starttime % 60));
            timeplayed.text = FailPopup.timeplayed;

            //displaying enemies killed
            enemieskilled.text = GameManager.enemieskilled.ToString();

            //displaying cash for enemies killed
            enemycash.text = (GameManager.enemieskilled * 150).ToString();

            //displaying player health
            int playerhealthval = (int)PlayerController.mainplayer.GetComponent<CharacterHealth>().Health;
            // Health is truncated to an int for both display and bonus, so 73.6 health shows "73
            // %" and gives a 730 bonus.
            playerhealth.text = playerhealthval + " %";
            playerhealthbonus.text = (playerhealthval * 10).ToString();

            //displaying reward
            int rew = GameManager.rewardamt;
            reward.text = rew.ToString();
            // Coins earned are 150 per kill, plus 10 per health point, plus the level reward. For
            // example, 4 kills, 80 health and a 500 reward add 600 + 800 + 500 = 1900.
            GameManager.Coins += (GameManager.enemieskilled * 150) + (playerhealthval * 10) + rew;
            // The "total earned" label shows the new coin balance, not only this level's gain.
            totalearned.text = GameManager.Coins.ToString();

            // The leaderboard score uses 200 per kill, which is separate from the 150 per kill
            // paid in coins.
            PlayGameServicesHandler.Instance.PushScoreToLeaderBoard(GameManager.enemieskilled * 200);

            UIManager.obj.HideMap();

            //unlocking next level
            if (GameManager.currentlevel + 1 <= 10)
            {
                // Levels go up to 10, so completing level 10 unlocks nothing.
                SelectLevel.UnlockLevel(GameManager.currentlevel + 1);
            }

            // MoveFrom starts each of the nine panels off-screen on the x axis and slides it back
            // to its current local position. The delays step from 0.2 to 1.7 seconds so the panels
            // arrive in sequence, and the array needs at least nine elements.
            iTween.MoveFrom(animated[0], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 0.2f));
            iTween.MoveFrom(animated[1], iTween.Hash("x", -1500, "islocal", true, "time", 0.5f, "delay", 0.3f));
            iTween.MoveFrom(animated[2], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 0.5, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[3], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 0.7, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[4], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 0.9, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[5], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 1.1, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[6], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 1.3, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[7], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 1.5, "easeType", iTween.EaseType.easeOutBack));
            iTween.MoveFrom(animated[8], iTween.Hash("x", Screen.width + 1000, "islocal", true, "time", 0.5f, "delay", 1.7, "easeType", iTween.EaseType.easeOutBack));

            // The handler is registered here and removed in OnDisable, so it is active only while
            // the panel is shown.
            AdsManager.CoinsAddedEvent += UpdateCoinsText;
            cash.text = GameManager.Coins.ToString();

            // starttime is reset after use so that the next level's timing starts from zero.
            PlayerController.starttime = 0;
            // This is a static flag, so it stays true until other code clears it.
            pagedisplayed = true;

            if (AdsManager.Instance)
            {
                // The ad status is set only when an AdsManager instance exists, using its
                // configured level-complete delay.
                AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay);
            }
        }

        void OnDisable()
        {
            AdsManager.CoinsAddedEvent -= UpdateCoinsText;
        }

        public void UpdateCoinsText(int totalCoins)
        {
            // Called through AdsManager.CoinsAddedEvent with the new coin balance.
            cash.text = totalCoins.ToString();
        }

        public void MoreGamesClick()
        {
            AdsManager.Instance.ShowMoreGames();
        }

        public void OnNextLevelClick()
        {
            // The menu will open on the level list next, with Menu recorded as the page to go back
            // to.
            UIManager.defaultpage = "levels";
            UIManager.obj.SetPrevPageAs(Pages.Menu);
            // Stops the hosted session, and shuts the server down separately if it is still active
            // afterwards.
            UnityEngine.Networking.NetworkManager.singleton.StopHost();
            if (UnityEngine.Networking.NetworkServer.active)
            {
                UnityEngine.Networking.NetworkServer.Shutdown();
            }
        }

        public void OnWatchVid()
        {
            AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
        }

        public void OnShareClick()
        {
        }
    }
}
