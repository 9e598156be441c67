using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinBalanceTest : GameTest {

	static PlayerMoney Bank() {
		return GameObject.Find("MAIN").GetComponent<PlayerMoney>();
	}

	[Fact]
	public void RewardIsKeptWithItsHashAndATamperedBalanceComesBackAsZero() {
		Engine.Scenes["bank"] = () => {
			GameObject main = new GameObject("MAIN", typeof(GarageGUIController), typeof(PlayerMoney));
			main.GetComponent<GarageGUIController>().moneyTxt = new GameObject("MoneyTxt", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		};
		Engine.Load("bank");
		Engine.Frame();
		Bank().AddMoney(250, false);
		Engine.Load("bank");
		Engine.Frame();
		Assert.Equal(250, Bank().GetMoney());
		Assert.Equal("250", GameObject.Find("MoneyTxt").GetComponent<Text>().text);

		PlayerPrefs.SetInt("money", 9999);
		Engine.Load("bank");
		Engine.Frame();
		Assert.Equal(0, Bank().GetMoney());
	}
}
