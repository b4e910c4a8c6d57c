using UnityEngine;

/// <summary>
/// Shares the game's link through the share address.
/// </summary>
public class FacebookHandler : MonoBehaviour
{
    public static FacebookHandler Instance;

    public string shareAddress = "https://www.facebook.com/sharer/sharer.php?u=";
    public string gameLink = "";

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Share()
    {
        Application.OpenURL(shareAddress + System.Uri.EscapeDataString(gameLink));
    }
}
