/*
 * Destroys its own GameObject timeLife seconds after Start runs.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour {
	public float timeLife;							//TIME REMOVE OBJECT
	void Start () {
		Destroy (this.gameObject, timeLife);
	}
}
