/*
 * Flies straight up at 5 units/s. When it hits anything but the bar, it deals 1 damage to bricks,
 * stops at (99,99) and goes back into Bar's pool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	float speed=5;										//Toc do 
	void Start(){
		GetComponent<Rigidbody2D> ().velocity = Vector2.up * speed ;
	}
	//bullet chay va cham bricks
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag != "Bar") {
			if (col.gameObject.tag == "Br") {
				col.gameObject.SendMessage ("LossBr", 1);
		
			}
			GetComponent<Rigidbody2D>().velocity=Vector2.zero;
			this.transform.position=new Vector2(99,99);
			Bar.instance.Bullet.Push(this.gameObject);
		}
	}
	// ResetBullet
	public void ResetVelocity(){
		GetComponent<Rigidbody2D> ().velocity = Vector2.up * speed;
	}
}
