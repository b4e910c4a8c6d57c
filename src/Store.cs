/*
 * Runs the store page. OnEnable refreshes the coin count and purchase labels and animates the
 * buttons in, and the buy buttons pass product indices to the purchaser. A static coins event
 * keeps the coin text current while the object exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Store : MonoBehaviour
{
	public GameObject board;
	public GameObject top;
	public GameObject bott;
	public Text noads_text;
	public Text guncost_text;
	public Text gunsnlvls_text;
	public Text coinsavailable;
	public GameObject[] buttons;
	public GameObject TopGlow;
	public GameObject BottomGlow;

	void Awake ()
	{
		// Subscribed in Awake and removed in OnDestroy, so the static event keeps no reference to
		// a destroyed store.
		AdsManager.CoinsAddedEvent += UpdateCoinsText;
	}

	void OnDestroy ()
	{
		AdsManager.CoinsAddedEvent -= UpdateCoinsText;
	}

	public void UpdateCoinsText (int totalCoins)
	{
		coinsavailable.text = totalCoins.ToString ();
	}
	// Use this for initialization
	void OnEnable () {
		coinsavailable.text = CoverShooter.GameManager.Coins.ToString();
		for(int i=0;i<buttons.Length;i++){
			buttons[i].SetActive(false);
		}
		StartCoroutine(ShowButtons());
		// Indices 6, 7 and 8 match the BuyProductID calls below. Each label is the string saved
		// under that product's id, or BUY if none is saved.
		noads_text.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[6].id, "BUY");
		guncost_text.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[7].id, "BUY");
		gunsnlvls_text.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[8].id, "BUY");
	}

	IEnumerator ShowButtons(){
		iTween.MoveFrom(TopGlow,iTween.Hash("x",-500f,"time",0.5f,"easeType",iTween.EaseType.linear,"islocal",true));
		iTween.MoveFrom(BottomGlow,iTween.Hash("x",500f,"time",0.5f,"easeType",iTween.EaseType.linear,"islocal",true));
		// The buttons were deactivated in OnEnable and reappear 0.1 s apart. With five buttons,
		// the last starts sliding in 0.4 s after the first.
		for(int i=0;i<buttons.Length;i++){
			buttons[i].SetActive(true);
			iTween.MoveFrom(buttons[i],iTween.Hash("x",1000,"time",0.25f,"easeType",iTween.EaseType.easeOutBack));
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void OnBackClick(){
		UIManager.obj.SetPrevPageAs(Pages.Store);
		UIManager.obj.ShowMenu();
	}

	public void OnCashClick(){
		UIManager.obj.SetPrevPageAs(Pages.Store);
		UIManager.obj.ShowCoinPurchases();
	}

	public void OnPurchaseCoinsClick(){
		// Unlike OnCashClick, this does not record Store as the previous page.
		UIManager.obj.ShowCoinPurchases();
	}

	public void OnNoAdsClick(){
		Purchaser.Instance.BuyProductID(6);
	}

	public void OnGunsPurchaseClick(){
		Purchaser.Instance.BuyProductID(7);
	}

	public void OnCharactersUnlockClick(){
		Purchaser.Instance.BuyProductID(8);
	}

	public void OnMoreClick(){
		AdsManager.Instance.ShowMoreGames();
	}
}
