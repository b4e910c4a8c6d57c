/*
 * Drives the coin shop panel. Each time it is enabled, it shows the current coin total and slides
 * the two pack sets, the video button and the glow bars in from off screen. It also fills each
 * price label from a saved string keyed by product id. Pack buttons pass fixed indices 0 to 5 to
 * the purchaser, and the coin label refreshes whenever the ads manager raises its coins-added
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;

public class CoinPurchases : MonoBehaviour
{

    public GameObject board;

    public GameObject vidbtn;
    public Text[] allcosts;
    

    public Text coinsavailable;

    public GameObject Set1;
    public GameObject Set2;
    public GameObject TopGlow, BottomGlow;

    void Awake()
    {
        // The handler is added in Awake and removed in OnDestroy, so the label keeps updating
        // while the panel is disabled.
        AdsManager.CoinsAddedEvent += UpdateCoinsText;
        vidbtn.SetActive(false);
    }

    void OnDestroy()
    {
        AdsManager.CoinsAddedEvent -= UpdateCoinsText;
    }

    public void UpdateCoinsText(int totalCoins)
    {
        coinsavailable.text = totalCoins.ToString();
    }

    void OnEnable()
    {
        coinsavailable.text = GameManager.Coins.ToString();
        iTween.MoveFrom(Set1, iTween.Hash("x", -1500, "time", 0.5f,"easeType",iTween.EaseType.easeOutBack));
        iTween.MoveFrom(Set2, iTween.Hash("x", 1500, "time", 0.5f,"easeType",iTween.EaseType.easeOutBack));
       
        vidbtn.SetActive(true);
        iTween.MoveFrom(vidbtn, iTween.Hash("y", 1500, "time", 0.5f,"delay",0.25f,"easeType",iTween.EaseType.easeOutBack));

        iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time", 0.5f, "easeType", iTween.EaseType.linear,"islocal",true));
        iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", 0.5f, "easeType", iTween.EaseType.linear,"islocal",true));

        for (int i = 0; i < allcosts.Length; i++)
        {
            // Label i reads the key of product i, so allcosts must be no longer than productIds; a
            // price never saved shows BUY.
            allcosts[i].text = PlayerPrefs.GetString(AdsManager.Instance.productIds[i].id, "BUY");
        }
    }

    public void OnBackClick()
    {
        UIManager.obj.ShowPreviousPage();
        vidbtn.SetActive(false);
    }

    public void OnSmallPackClick()
    {
        Purchaser.Instance.BuyProductID(0);
    }

    public void OnMediumPackClick()
    {
        Purchaser.Instance.BuyProductID(1);
    }

    public void OnLargepackClick()
    {
        Purchaser.Instance.BuyProductID(2);
    }

    public void OnBoosterPackClick()
    {
        Purchaser.Instance.BuyProductID(3);
    }

    public void OnProPackClick()
    {
        Purchaser.Instance.BuyProductID(4);
    }

    public void OnUltimatePackClick()
    {
        Purchaser.Instance.BuyProductID(5);
    }

    public void OnFreeVideoClick()
    {
        AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
    }

    public void OnMoreClick()
    {
        AdsManager.Instance.ShowMoreGames();
    }
}
