/*
 * Connects to a network game: it starts a client or host at the typed address, falling back to
 * defaultAddress when the field is empty. Start also starts the matchmaker, and Update switches
 * between the setup, no-rooms and found-rooms panels based on the manager's match list.
 */
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UserInput : NetworkBehaviour
{
    public InputField uname, roomname, roomindex, ipadress;
    public GameObject initsetup, norooms, foundrooms;
    public Text statusdisplay;
    public string defaultAddress = "192.168.100.224";
    public static UserInput obj;

    NetworkManager mymanager;
   public static string storedusername;


    // Use this for initialization
    void Start()
    {
        obj = this;
        mymanager = NetworkManager.singleton;
        statusdisplay.text = string.Empty;
        // Starts the matchmaker so the manager can fill its matches list, which Update reads.
        mymanager.StartMatchMaker();
        initsetup.SetActive(true);
        norooms.SetActive(false);
        foundrooms.SetActive(false);
    }

    public void OnStartClientClick()
    {
        NetworkManager.singleton.networkAddress = ipadress.text;
        // An empty address field falls back to the default address.
        if (ipadress.text == string.Empty)
        {
            NetworkManager.singleton.networkAddress = defaultAddress;
        }
        NetworkManager.singleton.StartClient();
    }

    public void OnHostClick()
    {
        NetworkManager.singleton.networkAddress = ipadress.text;
        // Uses the same empty-field fallback as OnStartClientClick.
        if (ipadress.text == string.Empty)
        {
            NetworkManager.singleton.networkAddress = defaultAddress;
        }
        NetworkManager.singleton.StartHost();
    }

    // Update is called once per frame
    void Update()
    {
        // While matches is null, nothing changes, so the setup panel stays shown.
        if (mymanager.matches == null)
            return;
        if (mymanager.matches.Count <= 0)
        {
            initsetup.SetActive(false);
            norooms.SetActive(true);
            foundrooms.SetActive(false);
            return;

        }
        else
        {
            initsetup.SetActive(false);
            norooms.SetActive(false);
            foundrooms.SetActive(true);
        }
    }
}
