/*
 * Drives the achievement screen. Init wires the back button and labels, reads the total and
 * finished counts from TAchievementData.Self, and builds page one plus a row of page-dot buttons.
 * Each page holds up to 15 icon buttons in a 3-by-5 grid. ShowAchievement destroys the previous
 * page's icons, tracked in mRecordObj, before it clones the Item_01 template again. A page changes
 * on a horizontal swipe seen in Update or on a page-dot click routed through OnBtnClick, and both
 * refresh the icons, the highlighted dot and the info text for the page's first achievement.
 */
using UnityEngine;

public class MAchievement : MonoBehaviour {

	/// <summary>
	/// Icons per page; also sizes mRecordObj, which holds the live icons of one page.
	/// </summary>
	private const byte mPageAchievement = 15;
	private const float mFirstPicPosX = -210;
	private const float mFirstPicPosY = 185;
	private const float mPicWidthDistance = 105;
	private const float mPicHeightDistance = 150;
	private const float mPicWidth = 90;
	private const float mPicHeight = 90;
	/// <summary>
	/// 3 rows of 5 columns give the 15 slots per page that ShowAchievement fills row by row.
	/// </summary>
	private const float mMaxLine = 3f;
	private const float mLineCount = 5f;
	/// <summary>
	/// Minimum horizontal travel, in screen pixels, between touch begin and touch end for Update to
	/// count it as a page swipe.
	/// </summary>
	private const float mChangePageDistance = 50;
	private const float mPageButtonDistance = 50;
	private const float mPageButtonHeight = -350;

	public UIAtlas mAtlas;
	private GameObject mAchievementParentObj;
	private GameObject mInsAchievementObj;
	private GameObject mPageButtonParentObj;
	private GameObject mInsPageButtonObj;
	/// <summary>
	/// One page-dot button per page, indexed by page minus one; JumpPageButton creates them and
	/// ChangePageButtonPic recolors them.
	/// </summary>
	private GameObject[] mPagebuttonObj;

	private GameObject mAchievementContentLabel;
	private GameObject mAchievementCountLabel;
	/// <summary>
	/// Icon currently scaled up after a click; it goes back to normal scale when another icon is
	/// clicked.
	/// </summary>
	private GameObject mNowPressAchievement;
	private GameObject mAchievementCountOil;

	private sbyte mAchievementCount;
	private sbyte mAchievementFinishCount;
	private byte mTotalPage;
	private byte mNowPage;
	private float mStartClickX;
	private float mEndClickX;
	private float mDeltaClickX;
	private float mNowClickX;
	private float mLastClickX;

	/// <summary>
	/// Icons of the page on screen, in slot order, so CleanPageAchievementObj can destroy them
	/// before the next page is built.
	/// </summary>
	private GameObject[] mRecordObj = new GameObject[ mPageAchievement ];
	private UIButtonMessage mBackBtn;

	private Vector3 mEditorGetPos;
	private float mEditorGetPosX;
	private float mEditorGetPosY;

	void Start () {
	}

	/// <summary>
	/// TAchievementData must already hold its list and atlas, because this reads the counts and
	/// gives the icon template that atlas; TAchievement calls this after the screen's own atlas
	/// bundle has loaded.
	/// </summary>
	public void Init(){

		mBackBtn 		= Extension.GetChildGameObject( gameObject , "Hover/Btn_Back" ).AddComponent<UIButtonMessage>();
		mBackBtn.functionName 	= "OnBtnClick";
		mBackBtn.target	= gameObject;
		mBackBtn.trigger= UIButtonMessage.Trigger.OnClick;
		mAchievementContentLabel 	= Extension.GetChildGameObject( gameObject , "Hover/Label_Info" );
		mAchievementCountLabel 		= Extension.GetChildGameObject( gameObject , "Hover/Label_Count" );
		mAchievementCountOil 		= Extension.GetChildGameObject( gameObject , "Hover/Oil/Oil_Count" );

		mAchievementCount	 		= TAchievementData.Self.GetAchievementCount();
		mAchievementFinishCount 	= TAchievementData.Self.GetAchievementFinishCount();
		ShowAchievementCountLabel();

		// Page count rounds up: 32 achievements give ceil(32/15) = 3 pages, the last holding 2,
		// and zero achievements give 0 pages.
		mTotalPage		 		= ( byte )Mathf.Ceil( mAchievementCount / ( float )mPageAchievement );

		mAchievementParentObj 	= Extension.GetChildGameObject( gameObject , "Btn_Achievement" );
		mInsAchievementObj 		= Extension.GetChildGameObject( gameObject , "Btn_Achievement/Item_01" );
		// The template's background takes the shared icon atlas so every cloned icon inherits it.
		Extension.GetChildGameObject ( mInsAchievementObj , "Background" ).GetComponent<UISprite>().atlas = TAchievementData.Self.mAtlas;
		mPageButtonParentObj 	= Extension.GetChildGameObject( gameObject , "Hover/Btn_Group" );
		mInsPageButtonObj		= Extension.GetChildGameObject( gameObject , "Hover/Btn_Group/Btn_01" );

		Extension.SetChildSrpiteAtlas( gameObject , "Hover/Title1" , mAtlas );
		Extension.SetLocalPostion ( Extension.GetChildGameObject( gameObject , "Hover/Title1" ) , new Vector3 ( 0.3f , 439f , -10f ) );
		Extension.SetChildSrpiteAtlas( gameObject , "Hover/Title2" , mAtlas );

		mNowPage		 		= 1;
		ShowAchievement( mNowPage );			
		JumpPageButton();
		ShowDefaultAchievementContent();

	}
	
	// Update is called once per frame
	void Update () {
		// The first touch's x position is cached each frame and serves as the swipe coordinate for
		// the begin and end checks below.
		if ( Input.touchCount > 0 ){
			mEditorGetPos = Input.touches[0].position;
			mEditorGetPosX = Input.touches[0].position.x;
			mEditorGetPosY = Input.touches[0].position.x;
		}


		// 滑动页面操作
		if ( Input.touchCount > 0 ){
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Began ){
				mStartClickX = mEditorGetPosX;
				mLastClickX = mEditorGetPosX;
			}
		}

		if ( Input.touchCount > 0  ){
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Ended ){

				mEndClickX = mEditorGetPosX;

				// A swipe longer than 50 pixels turns the page: a rightward (positive) delta goes
				// back and a leftward one goes forward, clamped to the first and last page. For
				// example, start 400 and end 300 give -100, which moves from page 1 to page 2 if
				// it exists. The info text resets to the page's first achievement even when the
				// page is already at an end.
				if ( Mathf.Abs( mEndClickX - mStartClickX ) > mChangePageDistance ){
					
					if ( mEndClickX - mStartClickX > 0 && mNowPage > 1 ){
						mNowPage --;
						ShowAchievement( mNowPage );
					}
					else if ( mEndClickX - mStartClickX < 0 && mNowPage < mTotalPage ){
						mNowPage ++;
						ShowAchievement( mNowPage );
					}
					ShowDefaultAchievementContent();
				}

				// Every touch end, swipe or not, resets the icon parent's position and refreshes
				// the page dots.
				mAchievementParentObj.transform.localPosition = new Vector3 ( 0 , 0 , 0 );
				ChangePageButtonPic();
			}
		}
	}

	/// <summary>
	/// Rebuilds the icons for the 1-based page iPage. The finished count and label are refreshed
	/// first so they follow finish flags set since the last build.
	/// </summary>
	private void ShowAchievement( byte iPage ){

		mAchievementFinishCount = TAchievementData.Self.GetAchievementFinishCount();
		ShowAchievementCountLabel();
		

		CleanPageAchievementObj();

		byte tRow;
		GameObject tObj;
		byte tCurPageTotal;
		byte j;

		tCurPageTotal = 0;
		// Only the last page can be partial: with 32 achievements, page 3 holds 32 - 15*2 = 2
		// icons.
		if ( iPage == mTotalPage ){
			tCurPageTotal = ( byte )( mAchievementCount - mPageAchievement * ( iPage - 1 ) );
		}
		else {
			tCurPageTotal = mPageAchievement;
		}
			
		j = 0;
		// j counts the icons placed so far, so grid cells past tCurPageTotal stay empty.
		for ( tRow = 0 ; tRow < mMaxLine ; tRow ++ ){
			for ( int i = 0 ; i < mLineCount ; i ++ ){
				if ( j < tCurPageTotal ){
					tObj = Instantiate( mInsAchievementObj , new Vector2( 0f ,0f ) ,Quaternion.identity ) as GameObject;
					tObj.transform.parent = mAchievementParentObj.transform;
					tObj.transform.localScale = new Vector3( 1f , 1f , 1f );
					// Column i and row tRow are laid out from the top-left corner, e.g. the slot
					// in row 1, column 2 lands at (-210 + 210, 185 - 150) = (0, 35).
					tObj.transform.localPosition = new Vector3( mFirstPicPosX + i * mPicWidthDistance , mFirstPicPosY - mPicHeightDistance * tRow , -20 );
					tObj.SetActive( true );
					// Slot j on page iPage maps to list index j + 15*(iPage-1); slot 4 on page 2
					// reads index 19. The icon stores that entry's ID for later clicks.
					tObj.AddComponent<MBasicData>().ID = TAchievementData.Self.GetAchievementID( ( byte ) ( j + mPageAchievement * ( iPage - 1 ) ) );		

					// A finished achievement shows a sprite named by its ID padded to three digits
					// (ID 7 gives "007", ID 12 gives "012"). An unfinished one shows a per-page
					// sprite, "000_" followed by the page number.
					if ( TAchievementData.Self.GetAchievementFinish( ( byte )tObj.GetComponent<MBasicData>().ID ) ){
						if ( tObj.GetComponent<MBasicData>().ID < 10 ){
							Extension.GetChildGameObject ( tObj , "Background" ).GetComponent<UISprite>().spriteName = "00" + tObj.GetComponent<MBasicData>().ID;
							
						}
						else {
							Extension.GetChildGameObject ( tObj , "Background" ).GetComponent<UISprite>().spriteName = "0" + tObj.GetComponent<MBasicData>().ID;
						}
					}
					else {
						Extension.GetChildGameObject ( tObj , "Background" ).GetComponent<UISprite>().spriteName = "000_" + iPage;
					}
					// This name is the key that OnBtnClick switches on.
					tObj.name = "AchievementButton";
					tObj.AddComponent<UIButtonMessage>().functionName 	= "OnBtnClick";
					tObj.GetComponent<UIButtonMessage>().target			= gameObject;
					tObj.GetComponent<UIButtonMessage>().trigger		= UIButtonMessage.Trigger.OnClick;

					mRecordObj[ j ] = tObj;

					j ++;
				}
			}
		}
	}

	/// <summary>
	/// Destroys the current page's icons and nulls their slots; empty slots are skipped, so calling
	/// it with nothing built does nothing.
	/// </summary>
	private void CleanPageAchievementObj() {
		for ( int i = 0 ; i < mRecordObj.Length ; i ++ ) {
			if ( mRecordObj[ i ] != null ) {
				Destroy( mRecordObj[ i ] );
				mRecordObj[ i ] = null;
			}
		}
	}

	/// <summary>
	/// Centers the page dots on x = 0, 50 apart. For an even count the first dot sits half a step
	/// off center: 4 pages start at -(1*50 + 25) = -75, giving -75, -25, 25 and 75. For an odd
	/// count the middle dot sits at 0: 3 pages start at -50.
	/// </summary>
	private void JumpPageButton(){
		byte i;
		mPagebuttonObj = new GameObject[ mTotalPage ];

		float mStartPosX;

		if ( mTotalPage % 2 == 0 ){
			mStartPosX = 0 - ( ( ( mTotalPage / 2 ) - 1 ) * mPageButtonDistance + ( mPageButtonDistance / 2 ) );
		}
		else {
			mStartPosX = 0 - ( ( ( mTotalPage / 2 )  ) * mPageButtonDistance );
		}

		for ( i = 0 ; i < mTotalPage ; i ++ ){
			
			CreateJumpPageButton( mStartPosX , i );

		}
		// Highlights the dot of the current page right after the dots are built.
		ChangePageButtonPic();
	}

	/// <summary>
	/// iPage is the zero-based slot; the stored ID is iPage + 1 so it can be compared directly with
	/// mNowPage.
	/// </summary>
	private void CreateJumpPageButton( float iStartPosX , int iPage ){
		GameObject tObj = Instantiate( mInsPageButtonObj , new Vector2( 0f ,0f ) ,Quaternion.identity ) as GameObject;
		tObj.transform.parent = mPageButtonParentObj.transform;
		tObj.transform.localScale = new Vector3( 1f , 1f , 1f );
		tObj.transform.localPosition = new Vector3( iStartPosX + iPage * mPageButtonDistance , mPageButtonHeight , tObj.transform.localPosition.z );
		tObj.SetActive( true );
		tObj.AddComponent<MBasicData>().ID = ( iPage + 1 );
		tObj.name = "PageButton";
		tObj.AddComponent<UIButtonMessage>().functionName 	= "OnBtnClick";
		tObj.GetComponent<UIButtonMessage>().target			= gameObject;
		tObj.GetComponent<UIButtonMessage>().trigger		= UIButtonMessage.Trigger.OnClick; 
		mPagebuttonObj[ iPage ] = tObj;
	}

	/// <summary>
	/// Gives the dot whose ID equals mNowPage "page-spot02" and every other dot "page-spot01";
	/// mPagebuttonObj must already be filled by JumpPageButton.
	/// </summary>
	private void ChangePageButtonPic(){
		for ( int i = 0 ; i < mPagebuttonObj.Length ; i ++ ){
			if ( mPagebuttonObj[ i ].GetComponent<MBasicData>().ID == mNowPage ){
				Extension.GetChildGameObject ( mPagebuttonObj[ i ] , "Background" ).GetComponent<UISprite>().spriteName = "page-spot02";
			}
			else {
				Extension.GetChildGameObject ( mPagebuttonObj[ i ] , "Background" ).GetComponent<UISprite>().spriteName = "page-spot01";
			}
		}
	}

	/// <summary>
	/// Shows the count as finished/total, such as "5/32".
	/// </summary>
	private void ShowAchievementCountLabel(){
		mAchievementCountLabel.GetComponent<UILabel>().text = mAchievementFinishCount + "/" + mAchievementCount;
	}

	/// <summary>
	/// Shows the content and oil award of the current page's first achievement, list index
	/// (mNowPage-1)*15 (page 3 reads index 30), and then looks both up by that entry's ID.
	/// </summary>
	private void ShowDefaultAchievementContent(){
		sbyte sbDefaultAchievementID;
		string sbAchievementContentName;
		sbDefaultAchievementID = TAchievementData.Self.GetAchievementID( ( byte ) ( ( mNowPage - 1 ) * mPageAchievement ) );

		sbAchievementContentName = TAchievementData.Self.GetAchievementContent( ( byte )sbDefaultAchievementID );
		mAchievementContentLabel.GetComponent<UILabel>().text = sbAchievementContentName;

		int iAchievementAward;
		iAchievementAward = TAchievementData.Self.GetAchievementAward( ( byte )sbDefaultAchievementID );
		mAchievementCountOil.GetComponent<UILabel>().text = "x" + iAchievementAward.ToString();
	}

	/// <summary>
	/// Receives the clicks of every UIButtonMessage this class adds and tells them apart by
	/// GameObject name. The back button hides this screen and shows the main menu, garage and title
	/// again.
	/// </summary>
	private void OnBtnClick( GameObject iObj ){
		byte tBtnId;
		byte tPageNow;
		string tAchievementContentName;
		int iAchievementAward;
		switch( iObj.name ) {
			case "Btn_Back":
				TMainMenu.Self.SetActive( true );
				TAchievement.Self.SetActive( false );
				TGarage.Self.SetActive( true );
				
				TMenuTitle.Self.SetActive( true );
				break;


			case "AchievementButton":
				// Returns the previously enlarged icon to normal size before the new one is
				// enlarged.
				if ( mNowPressAchievement != null ) {
					Extension.SetLocalScale( mNowPressAchievement , new Vector3 ( 1f , 1f , 1f) );
				}
				tBtnId = ( byte )iObj.GetComponent<MBasicData>().ID;
				tAchievementContentName = TAchievementData.Self.GetAchievementContent( tBtnId );
				mAchievementContentLabel.GetComponent<UILabel>().text = tAchievementContentName;

				iAchievementAward = TAchievementData.Self.GetAchievementAward( tBtnId );
				mAchievementCountOil.GetComponent<UILabel>().text = "x" + iAchievementAward.ToString();
				Extension.SetLocalScale( iObj, new Vector3 ( 1.2f , 1.2f , 1.2f ));
				mNowPressAchievement = iObj;
				break;

			case "PageButton":

				// The dot's ID is its 1-based page number. mNowPage must be set before
				// ChangePageButtonPic and ShowDefaultAchievementContent run, because both read it.
				tPageNow = ( byte )iObj.GetComponent<MBasicData>().ID;
				ShowAchievement( tPageNow );
				mNowPage = tPageNow;
				ChangePageButtonPic();
				ShowDefaultAchievementContent();
				break;
		}
	}

	/// <summary>
	/// Rebuilds the icons of the current page, mNowPage; SetActive calls
	/// this on every show and hide, so the icons reflect the latest finish flags.
	/// </summary>
	public void UpdateIcon() {
		ShowAchievement(mNowPage);
	}

}
