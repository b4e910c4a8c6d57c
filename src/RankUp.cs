/*
 * Shows the rank-up banner: on enable it looks up the medal sprite and name for
 * GameManager.PlayerRank, unlocks the matching achievement, and animates the banner and medal in.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;

public class RankUp : MonoBehaviour {

    public Sprite[] medals;
    public Image showingmedal;
    public Text MedalName;

    public GameObject banner;

    string[] medalnames = { "Medal of Glory" , "Gold Medal" , "Medal of Honor", "Medal of Brilliance" , "Hall of Fame", "Commander Badge" , "Hero award" , "Rifle man" , "Bravo Award" , "Rookie Star" };

    /// <summary>
    /// Rank numbers are 1-based: rank 3 shows medals[2] and medalnames[2] and unlocks achievement
    /// index 2; only ranks 1 to 10 have a name.
    /// </summary>
    public void ShowRankNo(int no)
    {
        showingmedal.sprite = medals[no-1];
        MedalName.text = medalnames[no-1];

        PlayGameServicesHandler.Instance.UnlockAchievement(no-1);
    }

    void OnEnable()
    {
        ShowRankNo(CoverShooter.GameManager.PlayerRank);

        iTween.ScaleFrom(banner, iTween.Hash("x", 0, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
        iTween.ScaleFrom(showingmedal.gameObject, iTween.Hash("scale" , Vector3.zero , "time" , 0.3f , "easeType" , iTween.EaseType.easeOutBack));
        iTween.RotateFrom(showingmedal.gameObject, iTween.Hash("z", -180f, "time", 0.3f, "easeType", iTween.EaseType.easeOutBack));
    }

    public void OnCloseClick()
    {
        UIManager.obj.HideRankUp();
    }

    public void OnShareClick()
    {
        FacebookHandler.Instance.Share();
    }
}
