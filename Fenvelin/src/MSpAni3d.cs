/*
 * Plays full-screen sprite animations on an NGUI panel. AddFX shows the main sprite for a number
 * of seconds, and more calls add to that time. Update counts the time only while gameplay is not
 * stopped, then hides the sprite. setFadeOut makes Update lower the panel alpha each frame.
 * AddItemFX shows a second sprite with no timer, and closeScreenFX hides both. Init must run
 * first, because it finds both sprite objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MSpAni3d : MonoBehaviour {

	public GameObject mScreen;
	/// <summary>
	/// Alpha removed per frame during fade-out, so fade speed follows frame rate: from 1.0 it
	/// reaches 0 in about ten frames.
	/// </summary>
	float fDeltaValue = 0.1f;
	bool  bTrigger = false;
	/// <summary>
	/// Total seconds the main sprite stays up; mTimer counts the seconds since it started.
	/// </summary>
	float mVaule = 0;
	float mTimer = 0 ;
		
	public GameObject mItemScreen;
	bool  bTrigger2 = false;
	float mVaule2 = 0;
	float mTimer2 = 0 ;
	
	bool bFadeOut = false;
	
    public Dictionary<byte, UIAtlas> mAtlasList = new Dictionary<byte, UIAtlas>();
	
	void Update () {
        // timer runs only while gameplay is not stopped
		if(MGameSystem.Self != null && !MGameSystem.Self.bGamePlayStop && bTrigger)
		{
			mTimer += Time.deltaTime;
			
			// Example: AddFX(2) then AddFX(1.5) while running gives mVaule 3.5, so the sprite
			// hides 3.5 unpaused seconds after the first call.
			if(mTimer >= mVaule)
			{
				bTrigger = false;
				mTimer = 0;
				mVaule = 0;
				mScreen.SetActive(false);
			}
		}
		
		// The fade runs even while gameplay is stopped, and clearing bTrigger here stops the
		// timer, so mScreen stays active at alpha 0 until closeScreenFX.
		if(bFadeOut)
		{
			UIPanel uip = gameObject.GetComponent<UIPanel>();
			if(uip.alpha > fDeltaValue)
			{
				uip.alpha -= fDeltaValue;
			}
			else
			{
				uip.alpha = 0; 
				bFadeOut = false;
				bTrigger = false;
			}
		}
		
	}
	
	public void Init()
	{
		mScreen = gameObject.GetChildGameObject("Sprite");
		// Panel2 is looked up under this object's parent, not under this panel.
		GameObject tmpObject = gameObject.transform.parent.gameObject.GetChildGameObject("Panel2");
		mItemScreen = tmpObject.GetChildGameObject("Sprite2");
		
		bTrigger = false;
		mTimer = 0 ;
		mVaule = 0;
		bFadeOut = false;
	}
	
	public void AddFX(float _value,byte _id)
	{
		// While running, _id is ignored: the current animation keeps its sprite and only gains
		// time and full alpha.
		if (bTrigger)
		{
			mVaule += _value;
            gameObject.GetComponent<UIPanel>().alpha = 1.0f;
		}
		else
		{
			// Ids with no loaded atlas are dropped, so nothing shows.
			if(TSpAni3dData.Self.mAtlasList.ContainsKey(_id)){
				bTrigger = true;
				mTimer = 0;
				mVaule = _value;
				mScreen.SetActive(true);
					
				SpAni3dData tSpAni3dData  = TSpAni3dData.Self.SearchSpAni3dDataByID(_id);
				mScreen.GetComponent<UISprite>().atlas = TSpAni3dData.Self.mAtlasList[_id];

				// Frames are named Name + "_3DAni_" + number, starting at "_01"; Reset restarts
				// playback from the first frame.
				mScreen.GetComponent<UISprite>().spriteName = tSpAni3dData.Name+"_3DAni_01";	
				mScreen.GetComponent<UISpriteAnimation>().namePrefix = tSpAni3dData.Name+"_3DAni_";					
				mScreen.GetComponent<UISpriteAnimation>().makePerfect = false;
				mScreen.GetComponent<UISpriteAnimation>().Reset();
				gameObject.GetComponent<UIPanel>().alpha = 1.0f;
				mScreen.transform.localScale = new Vector3(640,960,1);
			}
		}
	}
	
	/// <summary>
	/// There is no timer here: the item sprite stays until closeScreenFX.
	/// </summary>
	public void AddItemFX(float _value,byte _id)
	{
		if(TSpAni3dData.Self.mAtlasList.ContainsKey(_id)){
			mItemScreen.SetActive(true);
				
			SpAni3dData tSpAni3dData  = TSpAni3dData.Self.SearchSpAni3dDataByID(_id);
			mItemScreen.GetComponent<UISprite>().atlas = TSpAni3dData.Self.mAtlasList[_id];

			mItemScreen.GetComponent<UISprite>().spriteName = tSpAni3dData.Name+"_3DAni_01";	
			mItemScreen.GetComponent<UISpriteAnimation>().namePrefix = tSpAni3dData.Name+"_3DAni_";					
			mItemScreen.GetComponent<UISpriteAnimation>().makePerfect = false;
			mItemScreen.GetComponent<UISpriteAnimation>().Reset();
			mItemScreen.transform.localScale = new Vector3(640,960,1);
		}
	}
	
	public void  closeScreenFX()
	{
		bTrigger = false;
		mTimer = 0 ;
		mVaule = 0;
		mScreen.SetActive(false);
		mItemScreen.SetActive(false);
	}
	
	public void setFadeOut(bool _iActive)
	{
		// Passing false does nothing, so a fade cannot be cancelled through this method.
		if(_iActive)
		{
			bFadeOut = true;
		}
	}
}
