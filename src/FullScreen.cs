/*
 * Sets the attached camera's aspect ratio, width over height, to 0.6.
 */
using UnityEngine;

public class FullScreen : MonoBehaviour {
	void Start () {
		GetComponent<Camera> ().aspect = 0.6f;
	}
}
