/*
 * Fills the loading image from 0 to 100 percent in one-percent steps every 0.1 seconds, so a full
 * bar takes about ten seconds; it restarts from zero on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    public static Loading obj;

    public Image loadingimg;

    private int loadperc;

	// Use this for initialization
	void Start () {
        obj = this;
	}

    void OnEnable()
    {
        loadperc = 0;
        SetLoadPercentage(0);
        Invoke("LoadData", 0.1f);
    }

    void LoadData()
    {
        if(loadperc<100)
        {
            loadperc++;
            SetLoadPercentage(loadperc);
            Invoke("LoadData",0.1f);
        }
    }

    public void SetLoadPercentage(int no)
    {
        loadingimg.fillAmount = no / 100.0f;
    }
}
