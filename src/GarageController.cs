/*
 * Runs the garage scene, where one car from cars is shown at a time and the player can step
 * through them, buy locked ones and pick one to drive. Each browse, buy or select ends in ShowCar,
 * which activates only the current car and then calls CheckCarLock. CheckCarLock reads the saved
 * "Car{i}Open" flag and tells GarageGUIController to show either the price and buy button or the
 * select controls. The chosen index and the unlocks persist in PlayerPrefs, and money goes through
 * the PlayerMoney component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageController : MonoBehaviour {

	public GameObject[] cars;
	/// <summary>
	/// curCarIndex is the car on display; selCarIndex is the saved choice and stays 0 when no
	/// "SelectedCarIndex" key exists.
	/// </summary>
	private int curCarIndex;
	private int selCarIndex;
    private GarageGUIController guiController;
    private PlayerMoney money;
	public int freeCoinsReward = 1000;

	private string menuSceneName = "menu";
	
	void Start () {
        // Both components must sit on this same GameObject, because later calls use them without
        // null checks.
        guiController = GetComponent<GarageGUIController>();
        money = GetComponent<PlayerMoney>();
		
		if (PlayerPrefs.HasKey("SelectedCarIndex")) {
			selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
		}
		curCarIndex = selCarIndex;
		ShowCar(curCarIndex);
	}
	
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel(menuSceneName);
		}
	}
	
	public void OnBtnExit() {
		Application.LoadLevel(menuSceneName);
	}
	
	public void OnBtnNext() {
		curCarIndex ++;
		// Wraps past the end: with 3 cars, index 2 + 1 = 3 becomes 0.
		if(curCarIndex == cars.Length) {
			curCarIndex = 0;
		}
		
		ShowCar(curCarIndex);
	}
	
	public void OnBtnPrev() {
		curCarIndex --;
		// Wraps before the start: with 3 cars, index 0 - 1 = -1 becomes 2.
		if(curCarIndex == -1) {
			curCarIndex = cars.Length - 1;
		}
		
		ShowCar(curCarIndex);
    }

    public void OnBtnBuy() {
        // check having enough money
        int curMoney = money.GetMoney();
        int needToBuyCar = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
        // No money changes here; PlayerBuyCar does the deduction and the unlock.
        if (curMoney >= needToBuyCar) {
            // show asking buy panel
            guiController.ShowDialogBuying();
        } else {
            // show panel for not enough money
            guiController.ShowDialogNoMoney();
        }       
    }

    public void FreeCoinsReward() {
        money.AddMoney(freeCoinsReward, false);
    }

    public void OnBtnFreeCoins() {
        guiController.ShowDialogFreeCoins();
    }

    public void OnBtnShowRewardedVideo() {
        // A false result from ShowAdsReward opens the no-video dialog instead.
        if (!AdsManager.Instance.ShowAdsReward()) {
            guiController.ShowDialogNoVideo();
        }       
    }
	
	public void OnBtnSelect() {
		selCarIndex = curCarIndex;
		PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
		ShowCar(curCarIndex);
	}
	
	private void ShowCar(int index) {
		foreach (GameObject car in cars) {
			car.SetActive(false);
		}
		
		// Every car is hidden first, so only the car at index stays active.
		cars[index].SetActive(true);
		CheckCarLock();
	}
	
	private void CheckCarLock() {
		CarLocked carLocker = cars[curCarIndex].GetComponent<CarLocked>();
		// The saved flag is read only while the component still says locked. A flag of 1 unlocks
		// the car, while 0 or a missing key keeps it locked.
		if (carLocker.carLocked) {
            // check opening
            int carOpen = 0;
            if (PlayerPrefs.HasKey("Car" + curCarIndex + "Open"))
            {
                carOpen = PlayerPrefs.GetInt("Car" + curCarIndex + "Open");
            }

            if (carOpen == 0)
            {
                carLocker.carLocked = true;
			} else 
            if(carOpen == 1) 
            {
                carLocker.carLocked = false;
            }
        }

        // The selection state is shown only for unlocked cars; locked cars get the lock icon and
        // the price instead.
        if (carLocker.carLocked) {
            // show locked gui
            guiController.CarLocked(true);
            // show price
            guiController.SetPrice(carLocker.carPrice);
        } else {
            // show unlock gui
            guiController.CarLocked(false);
            CheckCarSelect();
		}
	}
	
	private void CheckCarSelect() {
		if(curCarIndex == selCarIndex) {
            guiController.CarSelected(true);
        } else {
            guiController.CarSelected(false);
        }
    }

    public void PlayerBuyCar()
    {
        // calculate money
        int curCarPrice = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
        // A negative amount makes AddMoney subtract the price and save the new balance.
        money.AddMoney(-curCarPrice, false);
        // save opening car
        PlayerPrefs.SetInt("Car" + curCarIndex  + "Open", 1);
        cars[curCarIndex].GetComponent<CarLocked>().carLocked = false;
        // update gui
        ShowCar(curCarIndex);
    }
}
