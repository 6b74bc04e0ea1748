/*
 * Holds a brick's type, life and sprite, and removes it once damage takes its life below 1. Each
 * type name carries the sprite index and the starting life as its third and fourth
 * underscore-separated parts, which ChangeBr parses.
 */
using UnityEngine;

public class Brick : MonoBehaviour {
	public int lifeBr;
	public Sprite[] sprBrick;
	public Constant.TYPE_OF_BRICK type;
	public static int numItem;
	// Random
	public void SetRandomBr(){
		if (GameManager.level < 11) {
			// Int Random.Range excludes the top value, so levels below 11 pick enum values 2 to 8,
			// Type_0_2_1 through Type_0_8_4.
			type = (Constant.TYPE_OF_BRICK)Random.Range (2, 9);
		} else if (GameManager.level < 21) {
			type = (Constant.TYPE_OF_BRICK)Random.Range (9, 18);
		} else if (GameManager.level < 31) {
			type = (Constant.TYPE_OF_BRICK)Random.Range (18, 27);
		} else if (GameManager.level >= 31 ) {
			type = (Constant.TYPE_OF_BRICK)Random.Range (27, 32);
		} 
		ChangeBr ();
	}
	void ChangeBr(){
		var str = type.ToString ().Split ('_');
		// For example, Type_0_6_3 splits into "Type", "0", "6" and "3", giving sprite 6 and life
		// 3.
		lifeBr = int.Parse (str [3]);
		this.gameObject.GetComponent<SpriteRenderer> ().sprite = sprBrick [int.Parse (str [2])];
	}
	// Change Sprite
	public void UpdateSprite(int i){
		this.gameObject.GetComponent<SpriteRenderer>().sprite=sprBrick[i];
	}
	public void UpdateLife(int i){
		lifeBr = i;
	}
	//Bi tru
	public void LossBr(int damage){
		// Only life from 1 to 4 takes damage, so 1000-life bricks never break and a broken brick,
		// still there for 0.02 s, is not broken twice.
		if (lifeBr < 5 && lifeBr > 0) {
			lifeBr -= damage;
			if (lifeBr < 1) {
				// Rolls 0 to 100 before InstanItem is called.
				numItem = Random.Range (0, 101);
				GameManager.instance.InstanItem (this.transform.position);
				Destroy (this.gameObject,0.02f );
				// Timed mode removes the brick from Map's list and destroys the map when none are
				// left; level mode removes it from GameManager's list and asks CheckWin.
				if (GameManager.checkClass) {
					Map.instance.br.Remove (this.gameObject);
					if (Map.instance.br.Count < 1) {
						Map.instance.DestroyMap ();
					}
				} else {
					GameManager.instance.brickOfMap.Remove(this.gameObject);
					GameManager.instance.CheckWin();
				}
			} else {
				//Change Sprite
				this.gameObject.GetComponent<SpriteRenderer> ().sprite = sprBrick [lifeBr + 1];
			}
		}
	}

	public void UpdateSprite(){
		var str = type.ToString ().Split ('_');
		this.gameObject.GetComponent<SpriteRenderer> ().sprite = sprBrick [int.Parse (str [2])];
	}
}
