/*
 * On enable, activates the parent of the sign-in button so that its container shows whenever the
 * page opens.
 */
using UnityEngine;

public class LoginPage : MonoBehaviour {

    public GameObject TopGlow;
    public GameObject BottomGlow;
    public GameObject GoogleSignButton;
    public GameObject PlayAsGuestButton;


    void OnEnable()
    {
        GoogleSignButton.transform.parent.gameObject.SetActive(true);
    }
}
