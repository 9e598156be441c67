/*
 * Keeps the player's money balance, loaded from and saved to PlayerPrefs together with a hash of
 * its value. On load, a stored balance whose hash does not match the saved one is reset to 0.
 * Changes are shown through whichever of GUIController or GarageGUIController sits on the same
 * object, with an optional coin sound.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour {

    public string preface;
    public bool withSound;
    private int money;

    private GUIController guiCtrl;
    private GarageGUIController garageGuiCtrl;
    
    private string clickSound = "coin_bay";

    void Awake()
    {
        guiCtrl = GetComponent<GUIController>();
        garageGuiCtrl = GetComponent<GarageGUIController>();
    }

    void Start () {

        if (withSound)
        {
            // The clip is loaded from Resources by name and plays only through Play in AddMoney.
            gameObject.AddComponent<AudioSource>();
            GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
            GetComponent<AudioSource>().playOnAwake = false;
        }

		LoadMoney();

	}

    private void LoadMoney() {
		string checkMd5Sum = null;
		string verifyMd5Sum = null;
		string strVerifyField = Utilities.moneyVerifyField;
        if(PlayerPrefs.HasKey("money")) {
            money = PlayerPrefs.GetInt("money");
			// The balance is hashed as text, so 1500 hashes the string "1500".
			verifyMd5Sum = Utilities.Md5Sum(money + string.Empty);
        }
		
		if(PlayerPrefs.HasKey(strVerifyField)) {
			checkMd5Sum = PlayerPrefs.GetString(strVerifyField);
		}
		
		// With no saved money nothing is checked and the balance stays 0. With saved money, a
		// missing or different stored hash resets it to 0 and rewrites both keys.
		if(verifyMd5Sum != null && !verifyMd5Sum.Equals(checkMd5Sum)) {
			money = 0;
			SaveMoney();
		}

        if (guiCtrl)
        {
            guiCtrl.ShowMoney(preface + string.Empty + money);
        }
        else if (garageGuiCtrl)
        {
            garageGuiCtrl.ShowMoney(preface + string.Empty + money);
        }
    }
	
	public int GetMoney() {
		return money;
	}

    /// <summary>
    /// Negative amounts spend money; GarageController checks the price before a purchase.
    /// </summary>
    public void AddMoney(int _money, bool sound) {
        money += _money;
        SaveMoney();
        if (guiCtrl)
        {
            // Each GUI controller that is present gets the new text with a half-transparent red
            // flash.
            guiCtrl.ShowMoney(preface + string.Empty + money, new Color(1.0f, 0, 0, 0.5f));
        }

        if (garageGuiCtrl)
        {
            garageGuiCtrl.ShowMoney(preface + string.Empty + money, new Color(1.0f, 0, 0, 0.5f));
        }

        if (withSound && sound)
        {
            GetComponent<AudioSource>().Play();
        }
    }
	
	private void SaveMoney() {
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money + string.Empty));
	}
}
