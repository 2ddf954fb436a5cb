using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen red image that flashes when the hero is hurt; its object stays active.
/// </summary>
public class BloodPanel : MonoBehaviour {

	public static BloodPanel bloodPanel;
	public float showTime = 0.3f;
	private Image image;

	void Awake(){
		bloodPanel = this;
		image = GetComponent<Image>();
		image.enabled = false;
	}

	public void RedRed(){
		image.enabled = true;
		Invoke("HideRed", showTime);
	}

	void HideRed(){
		image.enabled = false;
	}
}
