/*
 * Mode selection page. Each enable hides the mode buttons, then a coroutine pops them in one by
 * one and slides the glows in. Until that coroutine finishes, enablebtns stays false and the
 * guarded handlers return at once. The chosen mode is stored in the static selectedmode, which
 * MainController reads, before moving on to avatar selection or starting a hosted practice
 * session. The page also shows coins, energy and whether the internet is reachable.
 */
using UnityEngine;
using CoverShooter;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Match;

public class ModeSelect : MonoBehaviour
{

    public GameObject[] ModeButtons;

    public Text coinstxt;
    public Text energy;

    public static string selectedmode;

    public GameObject netstatusdisp;

    public GameObject TopGlow;
    public GameObject BottomGlow;

    void Awake()
    {
        AdsManager.CoinsAddedEvent += UpdateCoinsText;
    }

    void OnDestroy()
    {
        AdsManager.CoinsAddedEvent -= UpdateCoinsText;
    }

    public void OnEnergyClick()
    {
        if (!enablebtns)
        {
            return;
        }

        UIManager.obj.SetPrevPageAs(Pages.Modes);
        UIManager.obj.ShowEnergyPopup();
    }

    public void UpdateCoinsText(int totalCoins)
    {
        coinstxt.text = totalCoins.ToString();
    }

    /// <summary>
    /// Cleared on each enable and set at the end of ShowButtons.
    /// </summary>
    bool enablebtns;
    void OnEnable()
    {
        enablebtns = false;
        coinstxt.text = GameManager.Coins.ToString();
        for (int i = 0; i < ModeButtons.Length; i++)
        {
            ModeButtons[i].SetActive(false);
        }

        TopGlow.SetActive(false);
        BottomGlow.SetActive(false);
        StartCoroutine(ShowButtons());

        // Shows the offline notice when the network is not reachable.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            netstatusdisp.SetActive(true);
        }
        else
        {
            netstatusdisp.SetActive(false);
        }

        GameManager.GetTimerEnergies();
        energy.text = GameManager.energy + "/" + GameManager.MaxEnergies;
    }

    /// <summary>
    /// When offline, this only shows the notice and stays on this page. When online, it makes sure
    /// a matchmaker exists, hides this page and opens avatar selection.
    /// </summary>
    public void OnMultiPlayerClick()
    {
        selectedmode = "multiplayer";

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            netstatusdisp.SetActive(true);
        }
        else
        {
            if(!NetworkManager.singleton.matchMaker)
               NetworkManager.singleton.StartMatchMaker();

            this.gameObject.SetActive(false);
            UIManager.obj.SetPrevPageAs(Pages.Modes);
            UIManager.obj.ShowAvatarSelection();
        }
    }

    /// <summary>
    /// Buttons appear 0.1 s apart, each scaling up from zero height over 0.3 s. With four buttons,
    /// the glows start after about 0.4 s, and only then are clicks accepted.
    /// </summary>
    public IEnumerator ShowButtons()
    {
        for (int i = 0; i < ModeButtons.Length; i++)
        {
            ModeButtons[i].SetActive(true);
            iTween.ScaleFrom(ModeButtons[i], iTween.Hash("y",0,"time",0.3f,"easeType", iTween.EaseType.easeOutBack, "islocal", true));
            yield return new WaitForSeconds(0.1f);
        }

        TopGlow.SetActive(true);
        iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time",0.5f,"easeType", iTween.EaseType.linear, "islocal",true));
        BottomGlow.SetActive(true);
        iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", 0.5f,"easeType", iTween.EaseType.linear, "islocal",true));

        enablebtns = true;
    }

    public void OnPractiseClick()
    {
        if (!enablebtns)
        {
            return;
        }
        // Practice mode stops the matchmaker, sets PractiseMode as the online scene and hosts
        // locally, showing the loading page meanwhile.
        NetworkManager.singleton.StopMatchMaker();

        selectedmode = "practise";

        SinglePlayer.singleplayermode = false;
        NetworkManager.singleton.onlineScene = "PractiseMode";
        NetworkManager.singleton.StartHost();
        UIManager.obj.ShowLoading();
    }

    

    public void OnCashClick()
    {
        if (!enablebtns)
        {
            return;
        }
        UIManager.obj.HideAll();
        UIManager.obj.SetPrevPageAs(Pages.Modes);
        UIManager.obj.ShowCoinPurchases();
    }

    public void OnStoreClick()
    {
        if (!enablebtns)
        {
            return;
        }
        UIManager.obj.SetPrevPageAs(Pages.Modes);
        UIManager.obj.SetPrevPageAs(Pages.Modes);
        UIManager.obj.ShowStore();
    }

    public void OnPlayWithFriendsClick()
    {
    }

   


    public void OnSinglePlayerClick()
    {
        if (!enablebtns)
        {
            return;
        }
        NetworkManager.singleton.StopMatchMaker();

        // With no energy left, the energy popup opens instead and selectedmode is left unchanged.
        if (GameManager.energy <= 0)
        {
            UIManager.obj.SetPrevPageAs(Pages.Modes);
            UIManager.obj.ShowEnergyPopup();
            return;
        }

        selectedmode = "singleplayer";

        UIManager.obj.SetPrevPageAs(Pages.Modes);
        UIManager.obj.ShowAvatarSelection();
    }

    public void OnBackClick()
    {
        if (!enablebtns)
        {
            return;
        }
        UIManager.obj.HideAll();
        UIManager.obj.ShowMenu();
        UIManager.obj.SetPrevPageAs(Pages.Modes);
    }
}
