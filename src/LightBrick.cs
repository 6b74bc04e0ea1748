using UnityEngine;

/// <summary>
/// Light: each hit switches it, and the level is won only while every light is on.
/// </summary>
public class LightBrick : MonoBehaviour {
	public Sprite lightOn;
	public Sprite lightOff;
	bool isOn;
	public void ChangeLight(){
		isOn = !isOn;
		GetComponent<SpriteRenderer> ().sprite = isOn ? lightOn : lightOff;
		GameManager.numLightOn += isOn ? 1 : -1;
		GameManager.instance.CheckWin ();
	}
}
