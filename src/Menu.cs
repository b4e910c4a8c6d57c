/*
 * Main menu screen. It shows coins, energy and sign-in state, keeps them current through
 * PlayGameServicesHandler and AdsManager events, and plays an intro animation each time it is
 * enabled. The buttons route to other pages through UIManager and record Menu as the previous
 * page. A lightning flash on ThunderImage repeats by rescheduling itself at random intervals.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;

public class Menu : MonoBehaviour {

    public Text coinsavailable;
    public GameObject[] spr;
    public Image ThunderImage;
    float _imgwid = 0;

    public Text gplusText;

    Vector3 speed = new Vector3(1, 0, 0);

    public GameObject TopGlow;
    public GameObject BottomGlow;

    void Awake()
    {
        // Both handlers are removed in OnDestroy, so they stay registered for the lifetime of this
        // object.
        PlayGameServicesHandler.PlayGamesSignInEvent += SetGplusStatus;
        AdsManager.CoinsAddedEvent += UpdateCoinsText;

        GameManager.GetTimerEnergies();

        // playbtnloc is static, so the play button's first position carries over to later loads of
        // the menu. Those later loads put the button back at that position, since the looping
        // shake moves it. Vector3.zero marks the position as not yet recorded.
        if (playbtnloc == Vector3.zero)
        {
            playbtnloc = spr[17].transform.position;
        }
        else
        {
            spr[17].transform.position = playbtnloc;
        }
    }

    void OnDestroy()
    {
        PlayGameServicesHandler.PlayGamesSignInEvent -= SetGplusStatus;
        AdsManager.CoinsAddedEvent -= UpdateCoinsText;
    }
    // Use this for initialization
    void Start () {

        SetGplusStatus(PlayGameServicesHandler.Instance.IsSignedIn());
        AdsManager.Instance.SetStatus(ReachedPage.Menu);

        // Any network session still running is stopped when the menu starts.
        if (UnityEngine.Networking.NetworkManager.singleton.isNetworkActive)
        {
            UnityEngine.Networking.NetworkManager.singleton.StopHost();
        }
	}

    void OnEnable()
    {
        // spr must hold at least 18 objects, because the animation indexes up to element 17.
        _imgwid = spr[0].GetComponent<RectTransform>().sizeDelta.x;

        coinsavailable.text = GameManager.Coins.ToString();
        // Energy is shown as current over maximum, for example "3/5".
        energy.text = GameManager.energy + "/" + GameManager.MaxEnergies;

        AnimateIn();

        // Any existing match is torn down whenever the menu is shown again.
        if(MyNetworkManager.obj)
            MyNetworkManager.obj.DestroyExistingMatch();
    }

    public void UpdateCoinsText(int totalCoins)
    {
        coinsavailable.text = totalCoins.ToString();
    }

    public void AnimateIn()
    {

        // Tween order: the title sways and fades in over two seconds, and the panels slide in. The
        // side buttons arrive in 0.2 s steps, from 1.0 to 1.4 s on one side and 1.2 to 1.8 s on
        // the other. The first lightning flash begins at 2 s, and the play button starts shaking
        // from 2.5 s.
        iTween.RotateTo(spr[3].gameObject, iTween.Hash("z", 5, "easeType", iTween.EaseType.easeInOutSine, "loopType", iTween.LoopType.pingPong, "time", 2));
        iTween.ValueTo(this.gameObject, iTween.Hash("from",0,"to",1,"onupdate","fadetitle","time",2,"delay",0f,"easeType",iTween.EaseType.easeInOutSine));
        iTween.MoveFrom(spr[6].gameObject, iTween.Hash("y",1000,"time",1f,"delay",0,"easeType",iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[7].gameObject, iTween.Hash("y", -1000, "time", 1f, "delay", 0, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[8].gameObject, iTween.Hash("x", -300, "time", 1f, "delay", 0.5f, "easeType", iTween.EaseType.easeInOutSine, "islocal", false));

        iTween.MoveFrom(spr[9], iTween.Hash("x", -300, "time", 3f, "delay", 0, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));

        iTween.MoveFrom(spr[10], iTween.Hash("x", +1500, "time", 0.5f, "delay", 1, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[11], iTween.Hash("x", +1500, "time", 0.5f, "delay", 1.2, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[12], iTween.Hash("x", +1500, "time", 0.5f, "delay", 1.4, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));

        iTween.MoveFrom(spr[13], iTween.Hash("x", -1000, "time", 0.5f, "delay", 1.8, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[14], iTween.Hash("x", -1000, "time", 0.5f, "delay", 1.6, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[15], iTween.Hash("x", -1000, "time", 0.5f, "delay", 1.4, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));
        iTween.MoveFrom(spr[16], iTween.Hash("x", -1000, "time", 0.5f, "delay", 1.2, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));

        iTween.MoveFrom(spr[17], iTween.Hash("x", -1000, "time", 0.5f, "delay", 1, "easeType", iTween.EaseType.easeInOutSine, "islocal", true));

        // ShowStorm receives values from 0 to 1 over 0.1 s, and it schedules every later flash
        // itself.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.1f, "delay",2, "onupdate", "ShowStorm"));

        iTween.ShakePosition(spr[17], iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f, "delay", 2.5f, "looptype", iTween.LoopType.loop, "EaseType", iTween.EaseType.linear));

        iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time",0.5f,"delay",1.0f,"easeType", iTween.EaseType.linear, "islocal",true));
        iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", 0.5f, "delay", 1.0f, "easeType", iTween.EaseType.linear, "islocal",true));
    }

    static Vector3 playbtnloc = Vector3.zero;

    public void SetGplusStatus(bool isSignedIn)
    {
        if(isSignedIn)
        {
            gplusText.text = "Sign Out";
        }
        else
        {
            gplusText.text = "Sign In";
        }
    }

    /// <summary>
    /// Raises the lightning image's alpha as val climbs. At 1 it hides the image and queues the
    /// next flash after a random wait of 0.1 to 3 seconds, so the flashes keep repeating.
    /// </summary>
    void ShowStorm(float val)
    {

        ThunderImage.color = new Color(ThunderImage.color.r,ThunderImage.color.g,ThunderImage.color.b,val);

        if(val>=1)
        {
            ThunderImage.color = new Color(ThunderImage.color.r, ThunderImage.color.g, ThunderImage.color.b, 0);

            float _tm = Random.Range(0.1f,3);
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.1f, "delay", _tm, "onupdate", "ShowStorm"));
        }
    }

    /// <summary>
    /// Fades both title images, spr[4] and spr[5], together to the same alpha.
    /// </summary>
    void fadetitle(float val)
    {
        Image title1 = spr[4].GetComponent<Image>();
        title1.color = new Color(title1.color.r, title1.color.g, title1.color.b, val);
        Image title2 = spr[5].GetComponent<Image>();
        title2.color = new Color(title2.color.r, title2.color.g, title2.color.b, val);
    }

    public void OnStartClick()
    {
        // Clears the lightning image before leaving the menu.
        ThunderImage.color = new Color(ThunderImage.color.r, ThunderImage.color.g, ThunderImage.color.b, 0);

        UIManager.obj.SetPrevPageAs(Pages.Menu);
        UIManager.obj.ShowModes();

        // Stopping and then playing restarts the music track.
        RPlayer.Instance.StopMusic();
        RPlayer.Instance.PlayMusic();
    }

    public void OnStoreClick()
    {
        UIManager.obj.SetPrevPageAs(Pages.Menu);
        UIManager.obj.ShowStore();
    }

    public void OnSettingClick()
    {
        UIManager.obj.SetPrevPageAs(Pages.Menu);
        UIManager.obj.ShowSettings();
    }

    public void OnLeaderBoardsClick()
    {
        PlayGameServicesHandler.Instance.ShowLeaderBoard();
    }

    public void OnAchievementsClick()
    {
        PlayGameServicesHandler.Instance.ShowAcheivements();
    }

    public void OnCashClick()
    {
        UIManager.obj.SetPrevPageAs(Pages.Menu);
        UIManager.obj.ShowCoinPurchases();
    }

    public Text energy; 
    public void OnEnergyClick()
    {
        UIManager.obj.SetPrevPageAs(Pages.Menu);
        UIManager.obj.ShowEnergyPopup();
        
    }

    public void OnMoreGamesClick()
    {
        AdsManager.Instance.ShowMoreGames();
    }

    public void OnGPlusClick()
    {
        PlayGameServicesHandler.Instance.PlayGamesButtonClick();
    }
}
