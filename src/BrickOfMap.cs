using UnityEngine;
[System.Serializable]
//Thong tin 1 BrickOfMap
public class BrickOfMap  {
	public Constant.TYPE_OF_BRICK type;							//Type bricks
	public Vector3 position;									//vi tri bricks
	public BrickOfMap(Brick br){
		this.type = br.type;
		this.position = br.gameObject.transform.position;
	}
	public BrickOfMap () {
	}
}
