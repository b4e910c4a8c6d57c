/*
 * Reveals the fail panel's buttons one at a time whenever it is enabled and schedules the
 * level-fail ad. Its buttons either restart practice in place, stop a single-player host, return
 * home to Menu, or open the more-games listing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PractiseFail : MonoBehaviour {

    public GameObject[] buttons;
    
	void Start () {
		
	}
    
    void OnEnable () {
        // Buttons are hidden first so the coroutine can reveal them in order; with four buttons,
        // the last appears about 0.3 s after the first.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);    
        }
        StartCoroutine(ShowButtons());
        
        //ShowInterstitialAd With Fail
        AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail,
            AdsManager.Instance.levelFailAdDelay, 0);
        
    }
    
    IEnumerator ShowButtons () {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(true);  
            // Starts at zero width and returns to the set scale over 0.35 s, with easeOutBack
            // overshooting slightly before settling.
            iTween.ScaleFrom (buttons[i], iTween.Hash ("x",0,"time",0.35f,"easeType",iTween.EaseType.easeOutBack));
            yield return new WaitForSeconds(0.1f);
        }
    }

	public void PlayAgain () {
        // Any mode other than these two makes this button do nothing.
        if(ModeSelect.selectedmode=="practise") {
            CoverShooter.MainController.obj.DestroyPlayer();
            UIManager.obj.HidePractiseFail();
        } else if(ModeSelect.selectedmode=="singleplayer") {
            UIManager.defaultpage="levels";
            NetworkManager.singleton.StopHost();
            if(NetworkServer.active)
                NetworkServer.Shutdown();
            UIManager.obj.HidePractiseFail();
        }
	}

    public void  HomeClick () {
        UIManager.obj.ShowLoading();
        UIManager.obj.HidePractiseFail();
        SceneManager.LoadScene("Menu");
        NetworkManager.singleton.StopHost();
        if(NetworkServer.active)
            NetworkServer.Shutdown();
    }
    
    public void MoreGameClick () {
        AdsManager.Instance.ShowMoreGames();
    }
}
