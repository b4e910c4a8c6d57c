using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Sign-in, leaderboard and achievements. PlayGamesSignInEvent tells the menus when the player
/// signs in or out.
/// </summary>
public class PlayGameServicesHandler : MonoBehaviour
{
    public static PlayGameServicesHandler Instance;

    public static event System.Action<bool> PlayGamesSignInEvent;

    public string leaderboardId = "leaderboard_kills";

    /// <summary>
    /// One achievement per medal, in RankUp's order: index 0 is rank 1's.
    /// </summary>
    public string[] achievementIds =
    {
        "achievement_medal_of_glory", "achievement_gold_medal", "achievement_medal_of_honor", "achievement_medal_of_brilliance",
        "achievement_hall_of_fame", "achievement_commander_badge", "achievement_hero_award", "achievement_rifle_man",
        "achievement_bravo_award", "achievement_rookie_star"
    };

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        PlayGamesPlatform.Activate();
    }

    public bool IsSignedIn()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    /// <summary>
    /// Signs in, or out when already in, and raises PlayGamesSignInEvent with the outcome.
    /// </summary>
    public void PlayGamesButtonClick()
    {
        if (IsSignedIn())
        {
            PlayGamesPlatform.Instance.SignOut();
            RaiseSignIn(false);
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate(RaiseSignIn);
        }
    }

    void RaiseSignIn(bool signedIn)
    {
        if (PlayGamesSignInEvent != null)
            PlayGamesSignInEvent(signedIn);
    }

    public void UnlockAchievement(int index)
    {
        PlayGamesPlatform.Instance.ReportProgress(achievementIds[index], 100.0, done => { });
    }

    public void PushScoreToLeaderBoard(int score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboardId, done => { });
    }

    public void ShowLeaderBoard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ShowAcheivements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
}
