using UnityEngine;

/// <summary>
/// A star of the win pop-up: PopUpWin sends SetTrue to light it.
/// </summary>
public class Star : MonoBehaviour {
	public GameObject starOn;
	void SetTrue(){
		starOn.SetActive (true);
	}
}
