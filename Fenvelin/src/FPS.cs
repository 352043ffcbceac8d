using UnityEngine;

public class FPS : MonoBehaviour {
	float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	// Use this for initialization
	void Start () {
		timeA = Time.timeSinceLevelLoad;
		// Kept across scene loads, but timeSinceLevelLoad restarts per level, so the first window
		// after a load can run long.
		DontDestroyOnLoad( this );
	}
	
	// Update is called once per frame
	void Update () {
		if( Time.timeSinceLevelLoad - timeA <= 1f ){
			fps++;
		}
		else{
			// The frame that crosses the one-second mark is counted here rather than in fps, so it
			// is added back; at 60 frames per second this shows 60.
			lastFPS = fps + 1;//+1是因為尚有一個frame尚未執行
			timeA = Time.timeSinceLevelLoad;
			fps = 0;

		}
	}

	void OnGUI(){
		GUI.Label( new Rect( 10, 10, 30, 30 ), "FPS:" + lastFPS, textStyle );
	}
}
