/*
 * Runs a loading overlay whose fade is only a timer, with no alpha change. Init looks up the child
 * widgets under "Loading" and hides them, and it must run before any other method because they all
 * use those references. StartFadeOut shows the overlay with its loading panel. StartFadeIn
 * switches the panel to the tip view, and once fadeTime has passed in Update the whole object is
 * deactivated. Tip text comes from TGameTipData and is either chosen at random or cycled through
 * bNext. A download count drives the progress bar: SetUpdateBundleActive sets the total and each
 * UpdateDownCount call widens the bar.
 */
using UnityEngine;
using System.Collections;

public class MFadeBlack : MonoBehaviour
{
	private const float cChangeTime = 0.2f;
	/// <summary>
	/// The bar's x scale at full progress; UpdateDownCount scales it by completed over total.
	/// </summary>
	private const float cBarWidth = 430f;
	private float fadeTime;
	private float elapsedTime;

	private FadeType fadeType;
	
	public UIAtlas mAtlas;
	private UISprite sprite;
	
	private	float	mLoadingTimer;
	private	GameObject mLoadingObj;
	private	UILabel	mLabelContent;
	private	UISprite mGameTip;
	private	UISprite mTipBG;
	private	UILabel	mUpdate;
	
	private	UISprite  mBar;
	private	GameObject	mBarBG;

	public	int mUpdateCount;
	public	int mCompleteCount;
	private	UIPanel	mPanel;

	void Start() 
	{
	}

	/// <summary>
	/// Position in the tip list for NextGameTip; it returns to 0 when it reaches the list count.
	/// </summary>
	private byte mTextIndex;
	
	/// <summary>
	/// Set from outside; the next Update clears it and advances exactly one tip.
	/// </summary>
	public	bool	bNext;

	void Update ()
	{
		if(bNext == true)
		{
			bNext = false;
			NextGameTip();
		}

		// FT_None means no fade is timing, so the timer stays still until a Start method sets a
		// type.
		if(fadeType == FadeType.FT_None)
			return;
		
		// update fade
		if(fadeType == FadeType.FT_FadeOut)
		{
			elapsedTime += Time.deltaTime;
			// When a fade-out ends, only the timing stops; the overlay stays active until a
			// fade-in completes.
			if(elapsedTime >= fadeTime)
			{
				fadeType = FadeType.FT_None;
			}
		}
		else if(fadeType == FadeType.FT_FadeIn)
		{
			elapsedTime += Time.deltaTime;
			if(elapsedTime >= fadeTime)
			{
				fadeType = FadeType.FT_None;
				
				// A finished fade-in hides the entire overlay; StartFadeOut reactivates it.
				gameObject.SetActive(false);
			}
		}
	}
	
	public void Init()
	{
		fadeTime = 0.5f;
		elapsedTime = 0;
		fadeType = FadeType.FT_None;

		mLoadingObj = gameObject.GetChildGameObject("Loading");
		mLabelContent = mLoadingObj.GetChildGameObject("Label_Content").GetComponent<UILabel>();
		mPanel = gameObject.GetComponent<UIPanel>();
		mBar = mLoadingObj.GetChildGameObject ("Bar").GetComponent<UISprite> ();
		// The bar starts 1 unit wide and 46 high, the same height UpdateDownCount keeps.
		mBar.gameObject.SetLocalScale (new Vector3 (1F, 46F, 1F));
		mBar.gameObject.SetActive (false);

		mBarBG = mLoadingObj.GetChildGameObject ("BarBG");
		mBarBG.gameObject.SetActive (false);

		mTipBG  = mLoadingObj.GetChildGameObject ("TipBG").GetComponent<UISprite> ();
		mTipBG.gameObject.SetActive(false);

		mGameTip  = mLoadingObj.GetChildGameObject ("GameTip").GetComponent<UISprite> ();
		mGameTip.gameObject.SetActive(false);

		// Needs mLabelContent, which was resolved above.
		RandomGameTip ();
		
		mLoadingObj.SetActive(false);

		mUpdate = mLoadingObj.GetChildGameObject("Label_Update").GetComponent<UILabel>();
		mUpdate.gameObject.SetActive(false);
	}

	public void StartFadeOut()
	{
		elapsedTime = 0;
		fadeType = FadeType.FT_FadeOut;
		gameObject.SetActive(true);
		
		mLoadingObj.SetActive (true);
	}
	
	public void StartFadeIn()
	{
		ChangeSprite ();
		elapsedTime = 0;
		fadeType = FadeType.FT_FadeIn;
	}

	public	IEnumerator	IStartFadeIn()
	{
		// Waits 5 seconds of scaled game time. Unlike StartFadeIn, this path does not call
		// ChangeSprite before timing begins.
		yield return new WaitForSeconds(5);
		elapsedTime = 0;
		fadeType = FadeType.FT_FadeIn;
		
		TTouchToStart.Self.SetActive(true);

		MGameSystem.Self.mMusic.ReplacePlayBGMusic(eBGMusic.BGM_Main);
	}

	public	void ChangeSprite()
	{
		mBar.gameObject.SetActive (false);
		mBarBG.SetActive (false);
		mTipBG.gameObject.SetActive (true);
		mGameTip.gameObject.SetActive (true);
		mLabelContent.gameObject.SetActive (true);
		RandomGameTip ();
		mLoadingObj.SetActive (true);
	}

	public	void RandomGameTip()
	{
		// The integer Random.Range excludes its maximum, so with 12 tips the index is 0 to 11.
		byte iIndex = (byte)Random.Range(0, TGameTipData.Self.GetGameTipCount());
		mLabelContent.text = TGameTipData.Self.GetgameTipContent (iIndex);
	}

	public	void	NextGameTip()
	{
		// Increments before reading, so the first call after Init shows index 1, not 0.
		mTextIndex++;
		
		if(TGameTipData.Self.mGameTipDataList.Count <= mTextIndex)
		{
			mTextIndex = 0;
		}
		
		mLabelContent.text = TGameTipData.Self.GetgameTipContent (mTextIndex);
	}

	public	void	SetUpdateBundleActive(bool iActive,int iCount)
	{
		mUpdateCount = iCount;
		mUpdate.gameObject.SetActive (iActive);
		mBar.gameObject.SetActive (iActive);
		mBarBG.SetActive (iActive);
		// The label restarts at "0/total"; mCompleteCount itself is left as it was.
		mUpdate.text = "0/"  + mUpdateCount.ToString();
	}

	public	void	UpdateDownCount()
	{
		if (mBar.gameObject.activeSelf == false) {
			mBar.gameObject.SetActive (true);
		}

		if (mBarBG.gameObject.activeSelf == false) {
			mBarBG.gameObject.SetActive (true);
		}

		// Example: with a total of 4, the third call gives 430 * 3 / 4 = 322.5. A total of 0
		// divides to infinity, and the clamp below caps it at 430.
		mCompleteCount++;
		float iWidth = cBarWidth;
		if(mCompleteCount != 0)
			iWidth *= (float)mCompleteCount / (float)mUpdateCount;

		if(iWidth >= cBarWidth)
			iWidth = cBarWidth;

		mBar.gameObject.SetLocalScale(new Vector3(iWidth,46,1));

		mUpdate.text = mCompleteCount.ToString() + "/"  + mUpdateCount.ToString();
	}

	/// <summary>
	/// Called once TFadeBlack has loaded the tip atlas bundle into mAtlas.
	/// </summary>
	public	void	SetAtlas()
	{
		mGameTip.atlas = mAtlas;
		mGameTip.MakePixelPerfect ();
	}
}
