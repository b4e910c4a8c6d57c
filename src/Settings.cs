/*
 * Backs the settings panel: toggles global audio between volume 1 and 0, flips the static automode
 * flag, keeps both icons in step and slides the board in when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public static bool automode = false;

    public Sprite audio_on, audio_off , auto_on , auto_off;
    public Image audio_icon , autoshoticon;
    public GameObject board;
    public GameObject intext;

    void OnEnable()
    {
        // Only a volume of exactly 1 counts as on; OnAudioClick sets only 0 or 1.
        if (AudioListener.volume == 1)
        {
            audio_icon.sprite = audio_on;
        }
        else
        {
            audio_icon.sprite = audio_off;
        }

        // automode true shows auto_off and false shows auto_on, the same pairing as in
        // OnAutoShootClick.
        if (automode)
        {
            autoshoticon.sprite = auto_off;
        }
        else
        {
            autoshoticon.sprite = auto_on;
        }

        iTween.MoveFrom(board, iTween.Hash("x", 1000, "time", 1));
    }

    public void OnAudioClick()
    {
        if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            audio_icon.sprite = audio_off;
        }
        else
        {
            AudioListener.volume = 1;
            audio_icon.sprite = audio_on;
        }
    }

    public void OnAutoShootClick()
    {
        automode = !automode;

        if (automode)
        {
            autoshoticon.sprite = auto_off;
        }
        else
        {
            autoshoticon.sprite = auto_on;
        }
    }

    public void OnHomeClick()
    {
        // Goes back first, then records Settings as the previous page for the page now shown.
        UIManager.obj.ShowPreviousPage();
        UIManager.obj.SetPrevPageAs(Pages.Settings);
    }

    public void OnMoreClick()
    {

    }
}
