using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One row of the power-ups panel. prices[n] buys level n, so the number of prices sets the top
/// level; a locked skill is at level -1.
/// </summary>
public class PowerUpsItem : MonoBehaviour {

	public string levelPref;
	public int[] prices;
	public Text levelText;
	public Text priceText;
	public PopUp popUp;

	void OnEnable(){
		ShowInfo();
	}

	public bool CheckForUpgradeSkill(){
		int next = ObscuredPrefs.GetInt(levelPref) + 1;
		return next < prices.Length && ObscuredPrefs.GetInt("TotalCoin") >= prices[next];
	}

	public void Upgrade(){
		if(!CheckForUpgradeSkill())
			return;
		int next = ObscuredPrefs.GetInt(levelPref) + 1;
		ObscuredPrefs.SetInt("TotalCoin", ObscuredPrefs.GetInt("TotalCoin") - prices[next]);
		ObscuredPrefs.SetInt(levelPref, next);
		SoundManager.soundManger.MakeUpgradeSucceed();
		ShowInfo();
		popUp.UpdateShowedInfo();
	}

	void ShowInfo(){
		int level = ObscuredPrefs.GetInt(levelPref);
		levelText.text = level < 0 ? "Locked" : "Lv " + level;
		priceText.text = level + 1 < prices.Length ? prices[level + 1].ToString() : "MAX";
	}
}
