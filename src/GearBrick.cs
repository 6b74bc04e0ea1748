using UnityEngine;

/// <summary>
/// Gear: the first hit turns it, and the level is won only when every gear turns.
/// </summary>
public class GearBrick : MonoBehaviour {
	public Sprite gearOn;							//turning sprite
	bool isOn;
	public void GearAnimation(){
		if (!isOn) {
			isOn = true;
			GetComponent<SpriteRenderer> ().sprite = gearOn;
			GameManager.numGearOn++;
			GameManager.instance.CheckWin ();
		}
	}
}
