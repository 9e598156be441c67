/*
 * Switches the garage UI objects on and off for the car state that GarageController reports, opens
 * its dialogs and shows the money text. ShowMoney with a colour flashes that colour on the text
 * through the ChangeColor coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour {

	public GameObject selectBtn;
	public GameObject selectLbl;
	
	public GameObject priceLbl;
	public GameObject buyBtn;
	
	public GameObject lockIcon;

    public GameObject dialogBuying;
    public GameObject dialogNoMoney;
    public GameObject dialogNoVideo;
    public GameObject dialogFreeCoins;

    public Text moneyTxt;
    private Color moneyColor;
    private string prefacePrice = "price : ";

    void Awake()
    {
        // The text's starting colour is kept so that each flash can return to it.
        moneyColor = moneyTxt.color;
    }

    public void CarLocked(bool locked) {
		selectBtn.SetActive(!locked);
		// The "selected" label starts hidden here; CarSelected sets it again for unlocked cars.
		selectLbl.SetActive(false);
		// The label is toggled through its parent, so the whole price panel appears and disappears
		// with it.
		priceLbl.transform.parent.gameObject.SetActive(locked);
		buyBtn.SetActive(locked);
		
		lockIcon.SetActive(locked);
	}
	
	public void SetPrice(int price) {
		// For example, a price of 1500 displays "price : 1500".
		priceLbl.GetComponent<Text>().text = prefacePrice + price;	
	}
	
	public void CarSelected(bool selected) {
		selectBtn.SetActive(!selected);
		selectLbl.SetActive(selected);
    }

    public void ShowDialogBuying()
    {
        dialogBuying.SetActive(true);
    }

    public void ShowDialogNoMoney()
    {
        dialogNoMoney.SetActive(true);
    }

    public void ShowDialogNoVideo()
    {
        dialogNoVideo.SetActive(true);
    }

    public void ShowDialogFreeCoins()
    {
        dialogFreeCoins.SetActive(true);
    }

    public void ShowMoney(string message)
    {
        moneyTxt.text = message;
    }

    public void ShowMoney(string message, Color clr)
    {
        moneyTxt.text = message;
        StopCoroutine("ChangeColor");
        StartCoroutine("ChangeColor", clr);
    }
    
    /// <summary>
    /// Keeps clr for one second, then puts back the text's own color, even when an earlier flash
    /// was still on.
    /// </summary>
    IEnumerator ChangeColor(Color clr)
    {
        moneyTxt.color = clr;
        yield return new WaitForSeconds(1.0f);
        moneyTxt.color = moneyColor;
    }
}
