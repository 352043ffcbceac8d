/*
 * Scales this object uniformly once, at Start, so that a layout designed at UISize fits the
 * screen.
 */
using UnityEngine;

public class UIAnchorScale : MonoBehaviour {
	/*在App可動態調整 座標系的Scale，保證運於不同螢幕解析度遊戲時的物件比例正常*/

	//指定Size去做調整
	public Vector2 UISize = Vector2.one;
	public float mSize;

	void Start(){
		//iPhone4:0.666667 iPhone5:0.5625
		float a = (float)Screen.width / (float)Screen.height; //指定Size的寬高比
		float b = UISize.x / UISize.y; //UI預設指定Size的比例
		float c = UISize.y / UISize.x;

		Vector3 aa = gameObject.transform.localScale;

		//vertical 
		if( b > a ){
			mSize = Screen.width / UISize.x;
		
		}
		//horizontal 
		else{
			mSize = Screen.height / UISize.y;
		}
		


		aa.x = mSize;
		aa.y = mSize;
		aa.z = mSize;

		gameObject.transform.localScale = aa;
	}
}
