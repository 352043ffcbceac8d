/*
 * Drives the title screen's touch-to-start button: it blinks until clicked, then starts the fade
 * and hands control to the game system's title transition. Init must wire the button before Update
 * first toggles it.
 */
using UnityEngine;

public class MTouchToStart : MonoBehaviour {

    bool bShine = true;
    const float cShineTime = 0.5f;
    float mChangeShineTime = cShineTime;
	
	UIButtonMessage btnStart;
	
	float mTimer = 0;
	bool bClick = false;
	bool bComplete = false;
	float mTotleTime;
	
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!bClick)
		{
			mTimer += Time.deltaTime;
			
			// Every 0.5 s of accumulated frame time flips visibility by colouring the sprite white
			// or clear, so one on-off cycle takes 1 s.
			if(mTimer >= cShineTime)
			{
				mTimer = 0;
				bShine = !bShine;
				if(bShine)
				{
					btnStart.gameObject.GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					btnStart.gameObject.GetComponent<UISprite>().color = Color.clear;
				}	
			}
		
		}
	}
	
	public void Init()
	{
		// Clicks on the BTN_START child are sent by name to OnBtnClick on this object.
		btnStart = this.gameObject.GetChildGameObject("BTN_START").AddComponent<UIButtonMessage>();
		btnStart.functionName = "OnBtnClick";
		btnStart.target = this.gameObject;
		btnStart.trigger = UIButtonMessage.Trigger.OnClick;
		
		SetStartBtnActive(false);
	}
	
	
	void OnBtnClick(GameObject iObj)
	{
		// Setting bClick stops the blinking in Update.
		bClick = true;
		mTimer = 0;
		
		// 閃爍 + 關閉click事件
		iObj.GetComponent<BoxCollider>().enabled = false;
		
		// 完成閃爍動畫 (遞減中)
        bComplete = true;
		
		// 開始閃爍速度最快
		mChangeShineTime = 0;
		
		
		// 黑轉亮
		TFadeBlack.Self.mUI.ChangeSprite();
		TFadeBlack.Self.mUI.StartFadeOut();  
		this.gameObject.SetActive(false);
		// Runs on MGameSystem because this object was just deactivated, and an inactive object
		// cannot start coroutines.
		MGameSystem.Self.StartCoroutine(MGameSystem.Self.TitleToNext());
	}
	
	public void SetStartBtnActive(bool iActive)
	{
		btnStart.gameObject.SetActive(iActive);
	}
}
