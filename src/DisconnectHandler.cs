/*
 * Sets the text of a disconnect label, reachable through a static reference assigned when this
 * object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisconnectHandler : MonoBehaviour
{

    public Text disconnectxt;
    public static DisconnectHandler obj;
    // Use this for initialization
    void Start()
    {
        obj = this;
    }

    public void ShowDisplayText(string st)
    {
        disconnectxt.text = st;
        
    }

    void OnEnable()
    {
    }
}
