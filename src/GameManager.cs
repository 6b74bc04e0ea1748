using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One object kept across scenes: the player's state, the level's bricks, the prefabs, sound and
/// music. Other scripts reach it through the static instance.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public static int coin;
	public static int total;						//cost of the items chosen in the shop
	public static int level = 1;
	public static int levelMax = 1;
	public static int round;
	public static int checkInter;
	public static bool checkClass;					//round mode
	public static bool is_efecOn = true;
	public static bool is_muteOn = true;
	public static int numLightOn;
	public static int numGearOn;

	/// <summary>
	/// One entry a shop slot: the chosen item's tag number, or Constant.inValid when empty.
	/// </summary>
	public int[] arrItem = { Constant.inValid, Constant.inValid, Constant.inValid };
	public List<GameObject> brickOfMap = new List<GameObject> ();
	public Dictionary<int, int> stars = new Dictionary<int, int> ();	//best stars by level

	public GameObject brick;
	public GameObject gear;
	public GameObject light;
	public GameObject bomb;
	public GameObject map;
	public GameObject[] items;						//indexed by the item's tag number
	public AudioSource efxSource;
	public AudioSource[] musicSource;				//0 menu, 1 game, 2 warning
	int numLight;
	int numGear;

	void Awake(){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void PlaySingle(AudioClip clip){
		if (is_efecOn) {
			efxSource.clip = clip;
			efxSource.Play ();
		}
	}
	public void PlaypMusic(int i){
		if (is_muteOn) {
			musicSource [i].Play ();
		}
	}
	public void StopMusic(int i){
		musicSource [i].Stop ();
	}
	public void Music(){
		StopMusic (0);
		PlaypMusic (1);
	}
	public void SetCoin(int n){
		coin += n;
	}
	public void SetStar(int n){
		if (!stars.ContainsKey (level) || stars [level] < n) {
			stars [level] = n;
		}
	}
	public void InstanItem(Vector3 pos){
		// Brick.LossBr rolls numItem 0-100, so only the rolls below items.Length drop one.
		if (Brick.numItem < items.Length) {
			Instantiate (items [Brick.numItem], pos, Quaternion.identity);
		}
	}
	// Places the level's map: Type_5 gear, Type_6 light, Type_7 bomb, any other type a brick.
	public void InitLevel(string lv){
		brickOfMap.Clear ();
		numLight = 0;
		numGear = 0;
		foreach (BrickOfMap b in Function.GetListBrickFromMap (lv)) {
			if (b.type == Constant.TYPE_OF_BRICK.Type_5) {
				Instantiate (gear, b.position, Quaternion.identity);
				numGear++;
			} else if (b.type == Constant.TYPE_OF_BRICK.Type_6) {
				Instantiate (light, b.position, Quaternion.identity);
				numLight++;
			} else if (b.type == Constant.TYPE_OF_BRICK.Type_7) {
				Instantiate (bomb, b.position, Quaternion.identity);
			} else {
				GameObject go = Instantiate (brick, b.position, Quaternion.identity);
				Brick br = go.GetComponent<Brick> ();
				br.type = b.type;
				br.UpdateSprite ();
				string[] str = b.type.ToString ().Split ('_');
				br.UpdateLife (int.Parse (str [str.Length - 1]));
				if (br.lifeBr < 5) {
					brickOfMap.Add (go);
				}
			}
		}
	}
	public void CheckWin(){
		if (brickOfMap.Count == 0 && numLightOn == numLight && numGearOn == numGear) {
			Bar.instance.PopUpWin ();
		}
	}
	public void InitMap(){
		Instantiate (map, map.transform.position, Quaternion.identity);
	}
	// Applies the items chosen in the shop as if the paddle had caught them.
	public void SetItem(){
		for (int i = 0; i < arrItem.Length; i++) {
			if (arrItem [i] != Constant.inValid) {
				Bar.instance.SendMessage ("OnTriggerEnter2D", items [arrItem [i]].GetComponent<Collider2D> ());
			}
		}
	}
}
