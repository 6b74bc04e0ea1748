/*
 * Spawns the boom prefab and destroys itself when a Ball-tagged collider enters.
 */
using UnityEngine;

public class Boom : MonoBehaviour {
	public GameObject boom;					//prefabs Boom
	//BOOM
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Ball") {
			Instantiate (boom, this.transform.position, Quaternion.identity);
			Destroy (this.gameObject);
		}
	}
}
