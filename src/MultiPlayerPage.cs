/*
 * Shows the current coin count each time the panel is enabled, and uses iTween.MoveFrom to slide
 * the side images in from the right and the two glows in from opposite sides.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;
using UnityEngine.Analytics;
public class MultiPlayerPage : MonoBehaviour
{
    public GameObject SideImages;
    public GameObject TopGlow;
    public GameObject BottomGlow;
    public Text coinsavailable;
    void OnEnable()
    {
        coinsavailable.text = GameManager.Coins.ToString();
        iTween.MoveFrom(SideImages, iTween.Hash("x", 1000f, "time", 0.4f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
        iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time", 0.5f, "easeType", iTween.EaseType.linear, "islocal", true));
        iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", 0.5f, "easeType", iTween.EaseType.linear, "islocal", true));
    }

}
