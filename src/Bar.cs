/*
 * Runs the paddle during play: it follows touch drags, keeps balls that have not been launched
 * sitting on top of it, counts the round clock, applies pick-up effects chosen by the collider's
 * tag, and slides in the pause, win and lose panels. The static fields hold round state that
 * survives scene loads and is read by other scripts, and ResetLv puts them back to their start
 * values. Each popup sets Time.timeScale to 0, so its tweens and delayed calls run on unscaled
 * time. Start needs GameManager.instance to exist already; it builds the map or level, then spawns
 * the first ball.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class Bar : MonoBehaviour {
	/// <summary>
	/// Running total of coins from tag "3" pick-ups this round; it is shown on the lose panel and
	/// cleared by ResetLv.
	/// </summary>
	public static int bonusCoin;					
	public GameObject bullet;						
	public GameObject ball;							
	public GameObject pause;						
	public GameObject win;						
	public GameObject lose;						
	public GameObject gun;						
	public GameObject sheld;						
	public GameObject mute;						
	public GameObject sound;					
	public GameObject music;					
	public GameObject musicOff;					
	public GameObject hitItem;					
	public GameObject pop;						
	public GameObject earnCoin;				
	public GameObject[] star;				
	public GameObject[] baner;				
	/// <summary>
	/// Pool of spent bullets: Bullet pushes itself here after a hit, and InstatieBullet pops from
	/// it before creating new ones.
	/// </summary>
	public Stack<GameObject> Bullet = new Stack<GameObject>();
	/// <summary>
	/// Every ball this bar spawns is added here, and each pick-up effect loops over the whole list.
	/// </summary>
	public List<GameObject>listGo=new List<GameObject>();
	public Camera cam;					
	public Transform gunLeft;					
	public Transform gunRight;					
	public static Bar instance;					

	public Text Txttime;								
	public Text Txtheart;								
	public Text TxtRound;								
	public Text TxtCoin;								
	public Text TxtEarn;								
	public Text TxtLevel;								
	public static float timeElapsed;						//timer
	/// <summary>
	/// InstatieBall takes a heart before it spawns a ball, so 4 gives three balls: 4→3, 3→2 and 2→1
	/// spawn one each, and 1→0 shows the lose panel.
	/// </summary>
	public static int numHeart = 4;							
	/// <summary>
	/// Countdown used only when GameManager.checkClass is set; 180 s shows as 3:0.
	/// </summary>
	public static float timeLeft = 180f;			
	GameObject newBall;							
	/// <summary>
	/// One-shot flags, so the warning music and the timed lose panel each fire once per Bar
	/// instance.
	/// </summary>
	bool playlose=true;
	bool stopcallingme=true;
	public static bool checkNC;					


	//Sound
	public AudioClip clickMusic;				 
	public AudioClip popUpMusic;				
	public AudioClip winMusic;					
	public AudioClip loseMusic;					
	public AudioClip buff;						
	public AudioClip coin;						
	public AudioClip flameMusic;				
	public AudioClip setMusic;					
	public AudioClip buletMusic;				

	/// <summary>
	/// Spawn point 0.2 units above the bar, refreshed every Update.
	/// </summary>
	Vector3 pos;								
	int numBaner;									
	Coroutine coroutineBullet;			

	/// <summary>
	/// Opens a store page URI with par as the app id.
	/// </summary>
	public void OnclickBaner(string par){
		Application.OpenURL("market://details?id=" +par);
	}
	//ShowBaner
	void ShowBaner(){
		numBaner++;
		// numBaner is incremented first, so the first call shows baner[0], the next baner[1], and so on.
		if ( numBaner%2==0) {
			baner[1].SetActive(true);
			baner[0].SetActive(false);
		}else {
			baner[1].SetActive(false);
			baner[0].SetActive(true);
		}
	}
	//HideBaner
	void HideBaner(){
		baner[1].SetActive(false);
		baner[0].SetActive(false);
	}
	//Off Efect
	public void OnClickMute(){
		GameManager.instance.PlaySingle(clickMusic);
		GameManager.is_efecOn=false;
		sound.SetActive(true);
		mute.SetActive(false);
	}
	//on Efect
	public void OnClickSound(){
		GameManager.instance.PlaySingle(clickMusic);
		GameManager.is_efecOn=true;
		sound.SetActive(false);
		mute.SetActive(true);
	}
	//On Backgoundmusic
	public void OnClickMusic(){
		GameManager.instance.PlaySingle(clickMusic);
		GameManager.is_muteOn=true;
		GameManager.instance.PlaypMusic(1);
		musicOff.SetActive(true);
		music.SetActive(false);
	}
	// Off Backgroundmusic
	public void OnClickMusicOff(){
		GameManager.instance.PlaySingle(clickMusic);
		GameManager.is_muteOn=false;
		GameManager.instance.StopMusic(1);
		musicOff.SetActive(false);
		music.SetActive(true);
	}
	/// <summary>
	/// Random.Range with ints excludes the top value, so the reward is 150 to 299. The lose panel
	/// swaps out for the coin panel, and after 3 s of unscaled time they swap back, because
	/// timeScale is 0 while the lose panel is up.
	/// </summary>
	public void EarnCoin(){
		int temp = Random.Range (150, 300);
		TxtEarn.text = "You Have receives " + temp.ToString () + " Coin";
		GameManager.coin += temp;
		GameManager.instance.PlaySingle (clickMusic);
		earnCoin.transform.DOLocalMoveY (0, 1f).SetUpdate(true);
		lose.transform.DOLocalMoveY(1000,1f).SetUpdate(true);
		GameManager.instance.PlaySingle (popUpMusic);

		DOVirtual.DelayedCall (3, delegate {
			earnCoin.transform.DOLocalMoveY (1000,1f).SetUpdate(true);
			lose.transform.DOLocalMoveY(0 ,1f).SetUpdate(true);
		}, true);

	}
	//Pause
	public void OnClickPause(){
		ShowBaner ();
		GameManager.instance.PlaySingle(clickMusic);
		PopUpPause ();

	}
	// Resume
	public void OnClickResume(){
		pop.SetActive (false);
		HideBaner ();
		GameManager.instance.PlaySingle (clickMusic);
		pause.transform.DOLocalMoveX (-750, 1f).SetUpdate(true);
		DOVirtual.DelayedCall (1, delegate {

			Time.timeScale=1;

		}, true);
	}
	//Popup Pause
	void PopUpPause(){
		pop.SetActive (true);
		GameManager.instance.PlaySingle (clickMusic);
		pause.transform.DOLocalMoveX (0, 1f).SetUpdate(true);
		GameManager.instance.PlaySingle (popUpMusic);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Stars depend on timeElapsed: under 50 s gives 3, 50 to under 60 gives 2, and anything else
	/// gives 1. For example, 55 s gives 2 stars. The star array needs at least three entries. The
	/// level is then advanced, and levelMax is raised when it is passed.
	/// </summary>
	public void PopUpWin(){

		pop.SetActive (true);
		ShowBaner ();
		ShowInter ();
		win.transform.DOMoveY (0,1f).SetUpdate(true);
		GameManager.instance.PlaySingle (winMusic);
		Time.timeScale = 0;
		if (timeElapsed < 50) {
			for (int i = 0; i < 3; i++) {
				star [i].SendMessage ("SetTrue");
			}
			GameManager.instance.SetStar (3);
		} else if (timeElapsed < 60) {
			GameManager.instance.SetStar (2);
			star [0].SendMessage ("SetTrue");
			star [1].SendMessage ("SetTrue");
		} else {
			GameManager.instance.SetStar (1);
			star [0].SendMessage ("SetTrue");
		}
		GameManager.level++;
		if (GameManager.level > GameManager.levelMax) {
			GameManager.levelMax=GameManager.level;
		}

	} 
	//ShowInter
	void ShowInter(){
		GameManager.checkInter++;
		if (GameManager.checkInter % 2 !=0) {
			TestAdmob.instance.ShowInterstitial();
		}
	}
	// ShowLose
	void PopUpLose(){
		ShowInter ();
		pop.SetActive (true);
		ShowBaner ();
		GameManager.instance.PlaySingle (loseMusic);
		GameManager.instance.StopMusic (2);
		if (GameManager.checkClass) {
			TxtRound.text = "Finish Round :" + GameManager.round.ToString ();
		} else {
			TxtLevel.text = "Finish Level :" + GameManager.level.ToString ();
		}
		TxtCoin.text = "Bonus Coin :" + bonusCoin;
		Time.timeScale = 0f;
		lose.transform.DOMoveX (0,1f).SetUpdate(true);
	} 
	//Restry
	public void OnClickRestry(){
		pop.SetActive (false);
		HideBaner ();
		GameManager.instance.PlaySingle (clickMusic);
		lose.transform.DOLocalMoveY (-1000,1f).SetUpdate(true);
		// Waits 1 s on unscaled time, because timeScale is still 0 from the lose panel.
		DOVirtual.DelayedCall (1, delegate {
			Application.LoadLevel (Application.loadedLevel);
			ResetLv ();
		}, true);
	}
	//ResetInfo
	void ResetLv(){
		Time.timeScale = 1;
		numHeart = 4;
		timeLeft = 180f;
		timeElapsed = 0;
		GameManager.numLightOn = 0;
		GameManager.numGearOn = 0;
		bonusCoin = 0;
		UnCheckNC ();
		for (int i = 0; i < GameManager.instance.arrItem.Length; i++) {
			GameManager.instance.arrItem [i] = Constant.inValid;
		}
		if (GameManager.checkClass) {
			GameManager.round = 0;
		}
	}
	//ChangeScene
	public void ChangeScene(string par){
		TestAdmob.instance.ShowInterstitial();
		GameManager.instance.PlaySingle (clickMusic);
		ResetLv ();
		Application.LoadLevel (par);
		GameManager.instance.PlaypMusic (0);
		GameManager.instance.StopMusic (1);
	}
	//Next
	public void OnClickNext(){
		ResetLv ();
		Application.LoadLevel ("ChoseItem");
		GameManager.instance.PlaypMusic (0);
		GameManager.instance.StopMusic (1);
	}

	//Awake
	void Awake(){
		// A destroyed Bar compares equal to null under Unity's equality, so after a scene reload
		// the new Bar takes the slot.
		if (instance == null) {
			instance = this;
		} else if (instance!=null) {
			Destroy (this.gameObject);
		}

	}

	//Start
	void Start () {
		GameManager.instance.Music ();
		if (GameManager.is_efecOn) {
			mute.SetActive (true);
			sound.SetActive (false);
		} else {
			mute.SetActive (false);
			sound.SetActive (true);
		}
		if (GameManager.is_muteOn) {
			music.SetActive (false);
			musicOff.SetActive (true);
		} else {
			music.SetActive (true);
			musicOff.SetActive (false);
		}
		if (GameManager.checkClass) {
			GameManager.instance.InitMap ();
		} else {
			GameManager.instance.InitLevel (GameManager.level.ToString ());
		}
		// pos is set here because Update has not run yet and InstatieBall needs it.
		pos = new Vector3 (transform.position.x, transform.position.y + 0.2f);
		InstatieBall ();
		Txtheart.text = numHeart.ToString ();
		GameManager.instance.SetItem ();
	}

	//Update
	void Update () {
		pos = new Vector3 (transform.position.x, transform.position.y + 0.2f);
		// Both timers use scaled time, so they stop while a popup holds timeScale at 0.
		timeLeft -= Time.deltaTime;
		timeElapsed += Time.deltaTime;
		// In timed mode the warning music starts once timeLeft is under 11 s, for example at 10.5,
		// and the lose panel opens once it reaches 1 s.
		if (timeLeft < 11f && GameManager.checkClass) {
			if (playlose) {
				GameManager.instance.PlaypMusic (2);
				playlose = false;
			}
			if (timeLeft <= 1f&&stopcallingme ) {				
				PopUpLose ();
				stopcallingme = false;
			}
		}

		if (GameManager.checkClass) {
			// Minutes are floor(t/60) and seconds floor(t%60), unpadded, so 125.7 shows as "Time
			// 2:5".
			Txttime.text = "Time " + Mathf.Floor (timeLeft / 60).ToString ("0") + ":" + Mathf.Floor (timeLeft % 60).ToString ("0");
		} else {
			Txttime.text = "Time " + Mathf.Floor (timeElapsed / 60).ToString ("0") + ":" + Mathf.Floor (timeElapsed % 60).ToString ("0");
		}

		
		// Only the first touch counts, and only while it is moving.
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Moved) {
				// The z of 10 is the distance from the camera used for the conversion.
				Vector3 touchPos=cam.ScreenToWorldPoint(new Vector3(touch.position.x,touch.position.y,10));
				if ( touchPos.x > -2 && touchPos.x < 2) {
					// The bar follows only while the touch lies between -2 and 2 in world x. The
					// lerp factor 70*deltaTime is about 1.17 at 60 fps, and Lerp clamps it to 1,
					// so the bar snaps to the touch. It moves only part of the way above 70 fps.
					transform.position = Vector3.Lerp (transform.position,new Vector3(touchPos.x, transform.position.y), (70*Time.deltaTime));
				}
				foreach (GameObject go in listGo) {
					// Balls not yet launched have their velocity zeroed and are pinned 0.2 above
					// the bar, so they ride along with it.
					if(!go.GetComponent<Ball>().CheckRun)
					{
						go.GetComponent<Rigidbody2D>().velocity	= Vector2.zero;
						go.transform.position=new Vector3(transform.position.x,transform.position.y+0.2f);
					}
				}
			}
		} 
	}
	// UnCheck Item
	void UnCheckNC(){
		checkNC = false;
	}
	/// <summary>
	/// The new ball has CheckRun false, so Update keeps it on the bar. When no hearts are left, the
	/// lose panel shows instead.
	/// </summary>
	public void InstatieBall(){
		numHeart--;
		Txtheart.text=numHeart.ToString();
		if (numHeart > 0){
			newBall=Instantiate (ball, pos, Quaternion.identity);
			newBall.GetComponent<Ball>().CheckRun=false;
			listGo.Add(newBall);
		}
		else {
			PopUpLose ();
		}
	}
		
	/// <summary>
	/// Every tag is tested in its own if, with no else. The buff sound and the hit effect play for
	/// any trigger, including tags that match nothing.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){

		if (other.tag == "0") {
			foreach (GameObject go in listGo) {
				go.GetComponent<Ball>().SlowBall();
			}
		} 
		if (other.tag == "1") {
			foreach (GameObject go in listGo) {
				go.GetComponent<Ball>().FastBall();
			}
		}
		if (other.tag == "2") {
			IncreLengh ();
		}
		// Hearts rise only while below 6, so 5 becomes 6 and 6 stays 6.
		if (other.tag == "4"&&numHeart<6 ) {
			numHeart++;
			Txtheart.text = numHeart.ToString ();
		}
		if (other.tag == "5") {
			sheld.SetActive (true);
		}
		if (other.tag == "6") {
			checkNC = true;
			Invoke ("UnCheckNC", 5);
		}
		if (other.tag == "8") {
			DecreLengh ();
		}
		if (other.tag == "9") { 
			if (GameManager.checkClass) {
				// Timed mode gains 12 s. Otherwise 10 s comes off the elapsed time, which can lift
				// the star count in PopUpWin.
				timeLeft = timeLeft + 12;
			} else {
				timeElapsed -= 10;
			}
		}
		if (other.tag == "10") {
			foreach (GameObject go in listGo) {
				go.SendMessage("BigBall");
			}
		}

		if (other.tag == "7") {
			// Two extra balls spawn 0.2 to either side. CheckRun is true, so Update does not pin
			// them, and they start moving at once.
			newBall = Instantiate (ball, new Vector3 (pos.x - 0.2f, pos.y), Quaternion.identity);
			newBall.GetComponent<Ball> ().CheckRun = true;
			newBall.SendMessage ("ResetVeloBall");
			listGo.Add(newBall);
			newBall = Instantiate (ball, new Vector3 (pos.x + 0.2f, pos.y), Quaternion.identity);
			newBall.GetComponent<Ball> ().CheckRun = true;
			newBall.SendMessage ("ResetVeloBall");
			listGo.Add(newBall);
		}
		if (other.tag == "11") {
			foreach (GameObject go in listGo) {
				go.GetComponent<Ball>().BallBlue();
			}
		} 
		if (other.tag == "13") {
			gun.SetActive(true);
			// Volleys start now and every 0.4 s after, until StopBullet runs 3 s later: about 8
			// volleys of 2 bullets.
			coroutineBullet=StartCoroutine(InstatieBullet());
			Invoke ("StopBullet",3);
		}
		GameManager.instance.PlaySingle (buff);
		if (other.tag == "12") {
			GameManager.instance.PlaySingle (setMusic);
			foreach (GameObject go in listGo) {
				go.GetComponent<Ball>().BallBlack();
			}
		} 
		if (other.tag == "14") {
			GameManager.instance.PlaySingle(flameMusic);	
			foreach (GameObject go in listGo) {
				go.GetComponent<Ball>().coll.SetActive(true);
				go.GetComponent<Ball> ().StateBall [2].SetActive (true);
			}

		}
		if (other.tag == "3") {
			GameManager.instance.PlaySingle(coin);
			int temp=Random.Range(3,11);
			GameManager.instance.SetCoin (temp);
			bonusCoin += temp;
		}
		Instantiate (hitItem, this.transform.position, Quaternion.identity);

	}
	// StopinstatieBullet
	void StopBullet(){
		gun.SetActive (false);
		// The coroutine restarts itself, so coroutineBullet holds only the latest run.
		// StopAllCoroutines stops the whole chain.
		StopAllCoroutines ();
	}
	// PhongTo
	void IncreLengh(){
		// Each pick-up adds 0.2 to the x scale, so 1 becomes 1.2; DecreLengh takes 0.2 back off.
		transform.localScale = transform.localScale + new Vector3 (0.2f, 0f, 0f);
	}
	// ThuNho
	void DecreLengh(){
		transform.localScale = transform.localScale - new Vector3 (0.2f, 0f, 0f);
	}
	//Instatie bullet
	IEnumerator InstatieBullet(){
        GameManager.instance.PlaySingle(buletMusic);
		if (this.Bullet.Count >0) {
			GameObject go = this.Bullet.Pop ();
			go.transform.position = gunLeft.position;
			go.SendMessage ("ResetVelocity");
		} else {
			Instantiate (bullet, gunLeft.position, Quaternion.identity);
		}
		if (this.Bullet.Count >0) {
			GameObject go =  this.Bullet.Pop();
			go.transform.position = gunRight.position;
			go.SendMessage ("ResetVelocity");
		}
		else {
			Instantiate (bullet, gunRight.position, Quaternion.identity);
		}
		yield return new WaitForSeconds(.4f);
		coroutineBullet= StartCoroutine("InstatieBullet");
	}

	
}
