using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Round mode: a grid of random bricks. Clearing the breakable ones counts a round and starts the
/// next map.
/// </summary>
public class Map : MonoBehaviour {
	public static Map instance;
	public List<GameObject> br = new List<GameObject> ();		//bricks left to break

	void Awake(){
		instance = this;
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 5; j++) {
				Vector3 pos = transform.position + new Vector3 ((j - 2) * 0.7f, -i * 0.4f);
				GameObject go = Instantiate (GameManager.instance.brick, pos, Quaternion.identity);
				go.transform.parent = transform;
				Brick b = go.GetComponent<Brick> ();
				b.SetRandomBr ();
				if (b.lifeBr < 5) {
					br.Add (go);
				}
			}
		}
	}
	public void DestroyMap(){
		GameManager.round++;
		Destroy (gameObject);
		GameManager.instance.InitMap ();
	}
}
