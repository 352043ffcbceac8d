/*
 * Moves an obstacle sprite each frame by its motion type: ping-pong, spin, orbit, wall-bouncing
 * drift, or a slide that starts when the car comes level. Init must run first, because it sets the
 * type and speed, copies the movement bounds from the car controller's GetSide, and records the
 * current local position as the orbit centre. Update does nothing while the game's play-stop flag
 * is set. StopAction disables the component and, for the unlimited reflect type, moves the object
 * under a map layer.
 */
using UnityEngine;

public enum eObsActionType
{
    Immobile,
    Vertical,     //上下
    Horizontal,   //左右
    Rotate,     //自轉
	Clockwise,	//順時鐘
	Counterclockwise, //逆時鐘
	ReFlexLimit,	//限制隨機反彈
	ReFlexUnLimit,	//無限制隨機反彈
	VerticalDown,	//上下掉落
	VerticalUp,		//下上升
	HorizontalLeft,	//左右
	HorizontalRight,	//右左
};

public class MObsAction : MonoBehaviour 
{
	/// <summary>
	/// Movement bounds, replaced in Init; the checks in Update read index 0 as the lowest x, 1 the
	/// highest y, 2 the highest x and 3 the lowest y.
	/// </summary>
	private float[] mSide = new float[4];
    /// <summary>
    /// Ping-pong direction for Vertical and Horizontal: true moves up or right, false down or left.
    /// </summary>
    private bool bActionSide = true;
	/// <summary>
	/// Degrees about local Y added every frame by Rotate, so the spin ignores mSpeed and follows
	/// the frame rate.
	/// </summary>
	private const float cRotate = 10f;

	public float Radius = 30f;
	/// <summary>
	/// Local position captured in Init; the orbit and reflect modes place points around it at
	/// distance Radius.
	/// </summary>
	private Vector3 	mCenter;
	/// <summary>
	/// Angle passed straight to Mathf.Cos and Mathf.Sin, which read it as radians.
	/// </summary>
	private float       mTheta;
	private float       mCircleX;
	private float       mCircleY;
	/// <summary>
	/// One-shot flag: for the reflect types it marks that a start direction is chosen, and for the
	/// triggered types it marks that the car has come level and motion has begun.
	/// </summary>
	private bool 		bSet;
	private Vector3		mDirVector;
	private Vector3		mRandomPos;
	
    public eObsActionType mType = eObsActionType.Immobile;
    public float mSpeed;
	private string mSEName;

	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
		// Every mode freezes here, so the orbit angle only advances during unpaused frames.
		if(MGameSystem.Self.bGamePlayStop)
			return;

        if (mType == eObsActionType.Immobile)
            return;
        else if (mType == eObsActionType.Vertical)
        {
            // Steps mSpeed per frame, not scaled by deltaTime. Example: mSide[1] = 100, speed 2, y
            // = 99 gives y = 101 next frame, which turns it down after overshooting by one step.
            if (bActionSide)
            {
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y + mSpeed,gameObject.transform.localPosition.z));
                if (gameObject.transform.localPosition.y >= mSide[1])
                    bActionSide = false;
            }
            else
            {
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y - mSpeed,gameObject.transform.localPosition.z));
                if (gameObject.transform.localPosition.y <= mSide[3])
                    bActionSide = true;
            }
        }
        else if (mType == eObsActionType.Horizontal)
        {
            if (bActionSide)
            {
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x + mSpeed,gameObject.transform.localPosition.y, gameObject.transform.localPosition.z));
                if (gameObject.transform.localPosition.x >= mSide[2])
                    bActionSide = false;
            }
            else
            {
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x- mSpeed,gameObject.transform.localPosition.y, gameObject.transform.localPosition.z));
                if (gameObject.transform.localPosition.x <= mSide[0])
                    bActionSide = true;
            }
        }
        else if (mType == eObsActionType.Rotate)
        {
            gameObject.transform.Rotate(new Vector3(0, cRotate, 0));
        }
		else if (mType == eObsActionType.Clockwise)
		{
			// Subtracting mSpeed * deltaTime turns the point clockwise. With centre (0,0), Radius
			// 30 and angle 0 the point is (30,0). The % 360 keeps the magnitude under 360 but can
			// leave it negative.
			mTheta = (mTheta - mSpeed * Time.deltaTime) % 360;
			mCircleX = mCenter.x + Radius * Mathf.Cos(mTheta);
          	mCircleY = mCenter.y + Radius * Mathf.Sin(mTheta);
			gameObject.SetLocalPostion(new Vector3(mCircleX,mCircleY,mCenter.z));
		}
		else if (mType == eObsActionType.Counterclockwise)
		{
			mTheta = (mTheta + mSpeed * Time.deltaTime) % 360;
			mCircleX = mCenter.x + Radius * Mathf.Cos(mTheta);
          	mCircleY = mCenter.y + Radius * Mathf.Sin(mTheta);
			gameObject.SetLocalPostion(new Vector3(mCircleX,mCircleY,mCenter.z));
		}
		else if(mType == eObsActionType.ReFlexLimit||
			    mType == eObsActionType.ReFlexUnLimit)
		{
			// On the first active frame, a point on the circle around mCenter is chosen from a
			// random whole number between 0 and 360. The start direction is the difference of the
			// two normalized positions.
			if(!bSet)
			{
				bSet = true;
				int iRand = UnityEngine.Random.Range (0, 361);
				mTheta = (mTheta + mSpeed * Time.deltaTime) % iRand;
				mCircleX = mCenter.x + Radius * Mathf.Cos(mTheta);
	          	mCircleY = mCenter.y + Radius * Mathf.Sin(mTheta);
				mRandomPos = new Vector3(mCircleX,mCircleY,gameObject.transform.localPosition.z);
				mDirVector = gameObject.transform.localPosition.normalized - mRandomPos.normalized;
			}
			
			// Translate moves in the object's own space by mSpeed / 500 each frame, then z is
			// forced to -3 to keep the sprite on one depth.
			mDirVector.Normalize();
			gameObject.transform.Translate(mDirVector * mSpeed / 500);
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,-3);
			
			// Only one wall is tested per frame, in the order left, right, top, bottom, and the
			// reflection uses the wall's inward normal.
			if(gameObject.transform.localPosition.x <= mSide[0])
			{
				mDirVector = Vector3.Reflect(mDirVector ,Vector3.right);
			}
			else if(gameObject.transform.localPosition.x >= mSide[2])
			{
				mDirVector = Vector3.Reflect(mDirVector ,Vector3.left);
			}
			else if(gameObject.transform.localPosition.y >= mSide[1])
			{
				mDirVector = Vector3.Reflect(mDirVector ,Vector3.down);
			}
			else if(gameObject.transform.localPosition.y <= mSide[3])
			{
				mDirVector = Vector3.Reflect(mDirVector ,Vector3.up);
			}
		}
		else if(mType == eObsActionType.VerticalDown)
		{
			// Waits until the car's world y is within 0.5 of the obstacle's, then falls mSpeed per
			// frame with no lower bound.
			if(!bSet)
			{
				if(Mathf.Abs(TCarManage.Self.mCarController.GetCarObj().transform.position.y - gameObject.transform.position.y) <= 0.5f)
					bSet = true;
			}
			else
			{
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y - mSpeed,gameObject.transform.localPosition.z));
			}
		}
		else if(mType == eObsActionType.VerticalUp)
		{
			// Rises at a fifth of mSpeed per frame from the first frame, with no trigger and no
			// bound.
			gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y + mSpeed/5,gameObject.transform.localPosition.z));
		}
		else if(mType == eObsActionType.HorizontalLeft)
		{
			if(!bSet)
			{
				// Same trigger as VerticalDown but with a 0.4 tolerance, then slides left without
				// a bound.
				if(Mathf.Abs(TCarManage.Self.mCarController.GetCarObj().transform.position.y - gameObject.transform.position.y) <= 0.4f)
					bSet = true;
			}
			else
			{
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x - mSpeed,gameObject.transform.localPosition.y, gameObject.transform.localPosition.z));
			}
		}
		else if(mType == eObsActionType.HorizontalRight)
		{
			if(!bSet)
			{
				if(Mathf.Abs(TCarManage.Self.mCarController.GetCarObj().transform.position.y - gameObject.transform.position.y) <= 0.4f)
					bSet = true;
			}
			else
			{
				gameObject.SetLocalPostion(new Vector3(gameObject.transform.localPosition.x + mSpeed,gameObject.transform.localPosition.y, gameObject.transform.localPosition.z));
			}
		}
	}
	
    /// <summary>
    /// Must run before Update moves anything, since mSide and mCenter come from here. The orbit
    /// centre is the position at this call, so moving the object later does not shift it.
    /// </summary>
    public void Init(eObsActionType iType, float iSpeed, string	iActionSEname)
    {
        mType = iType;
		mSide = TCarManage.Self.mCarController.GetSide();
        mSpeed = iSpeed;
		
		mCenter = gameObject.transform.localPosition;
		
		if(iActionSEname != null || iActionSEname != string.Empty) 
		{
			mSEName = iActionSEname;	
		}
    }
	
	/// <summary>
	/// For ReFlexUnLimit the object is detached, passed to AddChild on entry 1 of the map UI's
	/// mMapObjAy, and resized to its sprite's pixel size. For every type the component is disabled,
	/// so Update no longer runs.
	/// </summary>
	public void StopAction()
	{
		if(mType == eObsActionType.ReFlexUnLimit)
		{
			gameObject.transform.parent = null;
			GameObject mMapObj	= TMapManage.Self.mUI.mMapObjAy[1];
			mMapObj.AddChild(gameObject);
			gameObject.GetComponent<UISprite>().MakePixelPerfect();
		}
		this.enabled = false;
	}

}
