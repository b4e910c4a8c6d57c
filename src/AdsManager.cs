using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CoverShooter;

public enum RewardType { Coins, WatchToResume, GetEnergy, UnlockCharacter, Unlock }

public enum ReachedPage { Menu, InGame, LevelFail, LevelComplete }

/// <summary>
/// One store product: its id and, for coin packs, the coins it gives.
/// </summary>
[System.Serializable]
public class StoreProduct
{
    public string id;
    public int coins;
}

/// <summary>
/// Rewarded videos and interstitials, the store's product list, rate and more-games links and the
/// toast. Lives across scenes; CoinsAddedEvent tells every coin display the new total.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public static event System.Action<int> CoinsAddedEvent;

    public string gameId = "";
    public string rewardedPlacement = "rewardedVideo";
    public string[] interstitialPlacements = { "video" };
    public int videoCoins = 500;

    /// <summary>
    /// Entries 0 to 5 are coin packs; 6 removes ads, 7 unlocks all guns, 8 all characters and 9
    /// all missions.
    /// </summary>
    public StoreProduct[] productIds =
    {
        new StoreProduct { id = "coins_small", coins = 5000 },
        new StoreProduct { id = "coins_medium", coins = 12000 },
        new StoreProduct { id = "coins_large", coins = 30000 },
        new StoreProduct { id = "coins_booster", coins = 60000 },
        new StoreProduct { id = "coins_pro", coins = 100000 },
        new StoreProduct { id = "coins_ultimate", coins = 200000 },
        new StoreProduct { id = "no_ads" },
        new StoreProduct { id = "all_guns" },
        new StoreProduct { id = "all_characters" },
        new StoreProduct { id = "all_missions" }
    };

    public float levelFailAdDelay = 1.5f;
    public float levelCompleteAdDelay = 3f;
    public int[] shareLevels = { 2, 5 };
    public int[] rateLevels = { 3, 6 };
    public string shareMessage = "Share the game with your friends!";
    public string rateMessage = "Enjoying the game? Rate it!";
    public string rateURL = "";
    public string moreGamesURL = "";

    public Text toast;

    public ReachedPage currentPage;

    public static bool AdsRemoved
    {
        get { return PlayerPrefs.GetInt("AdsRemoved", 0) == 1; }
        set { PlayerPrefs.SetInt("AdsRemoved", value ? 1 : 0); }
    }

    public bool IsRated
    {
        get { return PlayerPrefs.HasKey("GameRated"); }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Advertisement.Initialize(gameId, false);
    }

    /// <summary>
    /// Adds coins to the saved total and tells every coin display.
    /// </summary>
    public static void AddCoins(int coins)
    {
        GameManager.Coins += coins;
        if (CoinsAddedEvent != null)
            CoinsAddedEvent(GameManager.Coins);
    }

    public void ShowRewardedVideo(RewardType type)
    {
        if (!Advertisement.IsReady(rewardedPlacement))
        {
            ShowToast("No video available now");
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => { if (result == ShowResult.Finished) GrantReward(type); };
        Advertisement.Show(rewardedPlacement, options);
    }

    void GrantReward(RewardType type)
    {
        switch (type)
        {
            case RewardType.Coins:
                AddCoins(videoCoins);
                break;
            case RewardType.WatchToResume:
                // FailPopup respawns the player when the app gets its focus back.
                FailPopup._respawned = true;
                break;
            case RewardType.GetEnergy:
                GameManager.AddEnergy();
                GameManager.AddEnergy();
                break;
            case RewardType.UnlockCharacter:
                SelectAvatar.Instance.WatchedVideoSuccessfully();
                break;
            case RewardType.Unlock:
                Upgrade.Instance.VideoWatchedSuccessfully();
                break;
        }
    }

    /// <summary>
    /// Records the page reached; a failed or completed level shows an interstitial unless ads
    /// were bought off. placement picks the interstitial.
    /// </summary>
    public void SetStatus(ReachedPage page, int placement = 0)
    {
        currentPage = page;
        if ((page == ReachedPage.LevelFail || page == ReachedPage.LevelComplete) && !AdsRemoved
            && Advertisement.IsReady(interstitialPlacements[placement]))
        {
            Advertisement.Show(interstitialPlacements[placement]);
        }
    }

    public void SetStatusWithDelay(ReachedPage page, float delay, int placement = 0)
    {
        StartCoroutine(StatusAfter(page, delay, placement));
    }

    IEnumerator StatusAfter(ReachedPage page, float delay, int placement)
    {
        yield return new WaitForSeconds(delay);
        SetStatus(page, placement);
    }

    public void ShowMoreGames()
    {
        Application.OpenURL(moreGamesURL);
    }

    public void RateGame()
    {
        PlayerPrefs.SetString("GameRated", "rated");
        Application.OpenURL(rateURL);
    }

    public void ShowToast(string message)
    {
        toast.text = message;
        toast.gameObject.SetActive(true);
        CancelInvoke("HideToast");
        Invoke("HideToast", 2f);
    }

    void HideToast()
    {
        toast.gameObject.SetActive(false);
    }
}
