using ALF.InApps;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game's purchases through the billing library. A product id ends in its item: a coin pack
/// ("3000coins") or "removeads".
/// </summary>
public static class InAppPurcharse {

	public static bool purcharsedCoin;
	public static int coinBeforeBuyInApp;
	static bool connected;

	public static void init(){
		if(connected)
			return;
		connected = true;
		Billing.Connect();
	}

	public static void purchase(string productId){
		coinBeforeBuyInApp = ObscuredPrefs.GetInt("TotalCoin");
		Billing.Purchase(productId, OnPurchased);
	}

	static void OnPurchased(string productId, bool paid){
		if(!paid)
			return;
		string item = productId.Substring(productId.LastIndexOf('.') + 1);
		if(item == "removeads"){
			ObscuredPrefs.SetBool("RemoveAds", true);
			return;
		}
		int digits = 0;
		while(digits < item.Length && char.IsDigit(item[digits]))
			digits++;
		ObscuredPrefs.SetInt("TotalCoin", ObscuredPrefs.GetInt("TotalCoin") + int.Parse(item.Substring(0, digits)));
		purcharsedCoin = true;
	}
}
