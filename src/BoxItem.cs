using UnityEngine;

/// <summary>
/// Item slot i in arrItem. In round mode items are free. In level mode the price is charged on
/// enter and refunded on exit.
/// </summary>
public class BoxItem : MonoBehaviour {
	public bool checkBox;
	public GameObject content;
	public int i;
	void Start(){
		// Resets the running total of item cost shown by Home.
		GameManager.total = 0;
		if (!GameManager.checkClass) {
			Home.instance.SetUpInfo ();
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (GameManager.checkClass) {
			if (content != null) {
				// The item already in the slot is released so it can move again.
				content.GetComponent<DragItem> ().onMove = true;
			}
			content = other.gameObject;
			// The item's tag must be an integer string, because int.Parse throws otherwise.
			GameManager.instance.arrItem [i] = int.Parse (other.tag);
		} else {
			if(GameManager.coin >= other.gameObject.GetComponent<DragItem>().price){
				if (content != null) {
					content.GetComponent<DragItem> ().onMove = true;
					// The released item is refunded here, as it is no longer the slot's content when it exits.
					GameManager.instance.SetCoin(content.GetComponent<DragItem>().price);
					GameManager.total -= content.GetComponent<DragItem>().price;
				}
				content = other.gameObject;
				GameManager.instance.arrItem [i] = int.Parse (other.tag);
				GameManager.instance.SetCoin(-(other.gameObject.GetComponent<DragItem>().price));
				GameManager.total += other.gameObject.GetComponent<DragItem>().price;
				Home.instance.SetUpInfo();
			}else{
				// Too few coins, so the dropped item is pushed back out.
				other.GetComponent<DragItem>().onMove = true;
			}
		}
	}
	// Only the item held in the slot empties it; a released or pushed-back item leaving changes nothing.
	void OnTriggerExit2D(Collider2D other){
		if(!GameManager.checkClass){
			if(other.gameObject == content){
				GameManager.instance.arrItem [i] = Constant.inValid;
				GameManager.instance.SetCoin(other.gameObject.GetComponent<DragItem>().price);
				GameManager.total -= other.gameObject.GetComponent<DragItem>().price;
				Home.instance.SetUpInfo();
				content = null;
			}
		}else if(other.gameObject == content){
			content = null;
			GameManager.instance.arrItem [i] = Constant.inValid;
		}
	}
}
