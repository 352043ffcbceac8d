using UnityEngine;

public class MFPS : MonoBehaviour {
	const float FPS  = 30;
	float mFPSTimer;
	bool bRun;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		mFPSTimer += Time.deltaTime ;
		// At 30 the threshold is about 0.0333 seconds; the timer resets to zero, so leftover time
		// is dropped and ticks can come slower than 30 per second.
		if(mFPSTimer >= 1/FPS){
			mFPSTimer = 0;
			bRun = true;
		}else{
			bRun = false;
			return;
		}
		
	}

	/// <summary>
	/// Gets the run.
	/// 返回可以FPS
	/// </summary>
	/// <returns><c>true</c>, if run was gotten, <c>false</c> otherwise.</returns>
	public bool GetRun(){
		return bRun;
	}
}
