/*
 * Tracks a level's objectives: a list of targets that LCTrigger removes as the player reaches
 * them, an optional countdown shown in the TargetTimer panel, and an optional completion trigger.
 * When no targets remain, the complete page is shown after a short delay. When time runs out with
 * targets left, the fail page is shown instead.
 */
using UnityEngine;
using System.Collections;
using CoverShooter;
using UnityEngine.UI;
using System.Collections.Generic;

public class LCChecker : MonoBehaviour {

    Text timertext;

    public int LevelTimeInSec;

    public static bool LevelTimer;

    public static Vector3 respawnlocation;

    public List<GameObject> Destroyables = new List<GameObject>();

    public bool CheckOrder;

    GameObject completetrigger;

    public Text targetdisplay;

    public static LCChecker singleton=null;

    public int failpagetime = 1;

	void Start ()
    {
        LCChecker.singleton = this;

        GameObject timersettings = GameObject.Find("TargetTimer");
        // Requires a scene object named TargetTimer whose first child holds the Text.
        timertext = timersettings.transform.GetChild(0).GetComponent<Text>();

        //For Time Based Levels
        if (LevelTimeInSec > 0)
        {
            LevelTimer = true;
            StartCoroutine(CountTime());
        }
        else
        {
            timersettings.SetActive(false);
        }


        //For Time Order Based Levels
        if (CheckOrder)
        {
            // The first child is the completion trigger, which is active only while at most one
            // target remains. With 3 targets, for example, it stays off until two have been
            // removed.
            completetrigger = this.transform.GetChild(0).gameObject;
            completetrigger.SetActive(false);
            if (Destroyables.Count > 1)
            {
                completetrigger.SetActive(false);
            }
            else { completetrigger.SetActive(true); }
        }

        targetdisplay.transform.parent.gameObject.SetActive(true);
        targetdisplay.text = "Targets : " + Destroyables.Count;
	}

    public void AddTime()
    {
        // Gives a fresh 60 seconds and restarts the countdown; StopAllCoroutines prevents two
        // countdowns from running at once.
        LevelTimeInSec = 60;
        LevelTimer = true;
        StopAllCoroutines();
        StartCoroutine(CountTime());
    }

    IEnumerator CountTime()
    {
        // The count ticks only while the timer is on and the game is not paused. For example, 90
        // shows "01:30" and then becomes 89, and the loop ends once the count drops below zero.
        while(LevelTimeInSec >=0)
        {
            yield return new WaitForSeconds(1);
            if (LevelTimer && !GameManager.Paused)
            {
                int min = LevelTimeInSec / 60;
                int sec = LevelTimeInSec % 60;
                timertext.text = string.Format("{0:00}:{1:00}", min, sec);
                LevelTimeInSec--;
            }
        }

        // Running out of time fails the level only if targets remain.
        if (Destroyables.Count > 0)
        {
            PlayerController.mainplayer.GetComponent<PlayerController>().ResetMoment();
            GameManager.Paused = true;
            FailPopup.FailType = "time";
            UIManager.obj.ShowFail();
            print("Got in time out..");
        }

    }

    public void RemoveCurrentDest(GameObject ob)
    {
        for(int i=0;i<Destroyables.Count;i++)
        {
            if(Destroyables[i]==ob)
            {
                Destroyables.RemoveAt(i);
                break;
            }
        }

        if (CheckOrder)
        {
            if (Destroyables.Count > 1)
            {
                completetrigger.SetActive(false);
            }
            else { completetrigger.SetActive(true); }
        }

        if (targetdisplay)
        {
            targetdisplay.text = "Targets : " + Destroyables.Count;
        }

        CheckForComplete();
    }

    void CheckForComplete()
    {
        // Cancelling first means at most one ShowPageOnTime call is ever pending.
        CancelInvoke();

        if (Destroyables.Count <= 0)
        {
            // failpagetime is in seconds.
            Invoke("ShowPageOnTime", failpagetime);
        }
    }

    void ShowPageOnTime()
    {
        UIManager.obj.ShowComplete();
    }
}
