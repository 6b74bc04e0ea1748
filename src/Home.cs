using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item shop (ChoseItem scene): shows the coins left and the cost of the chosen items.
/// </summary>
public class Home : MonoBehaviour {
	public static Home instance;
	public Text TxtCoin;
	public Text TxtTotal;

	void Awake(){
		instance = this;
	}
	public void SetUpInfo(){
		TxtCoin.text = GameManager.coin.ToString ();
		TxtTotal.text = GameManager.total.ToString ();
	}
	public void OnClickPlay(string par){
		Application.LoadLevel (par);
	}
}
