/*
 * Shows a timed 2D sprite effect. init looks up the effect by ID, applies its cached atlas and
 * frame prefix, places it and starts a countdown. Update hides the object once the elapsed time
 * reaches the limit, pausing while gameplay is stopped. addTimer extends a running effect or
 * restarts a hidden one, and isTheSame lets callers find the instance for an ID.
 */
using UnityEngine;
using System.Xml.Serialization;

public class MSpAni2d : MonoBehaviour
{
    private byte ID;
    private float mMaxTime;
    private float mTimer;

    void Update()
    {
        if (!MGameSystem.Self.bGamePlayStop)
        {
            mTimer += Time.deltaTime;
            if (mTimer >= mMaxTime)
            {
                mTimer = 0;
                mMaxTime = 0;
                gameObject.SetActive(false);
            }
        }
    }

    public void init(byte _id, float _effValue)
    {
        SpAni2dData aSpAni2dData = TSpAni2dData.Self.SearchSpAni2dDataByID(_id);
        gameObject.SetLocalPostion(Vector3.zero);
        gameObject.name = aSpAni2dData.Name;
        gameObject.SetActive(true);
        UISprite aSprite = gameObject.GetComponent<UISprite>();
        UISpriteAnimation aAnamation = gameObject.GetComponent<UISpriteAnimation>();

        // Without a cached atlas, the sprite and animation are disabled, but the object stays
        // active and still times out.
        if (TSpAni2dData.Self.mAtlasList.ContainsKey(_id))
        {
            aSprite.atlas = TSpAni2dData.Self.mAtlasList[_id];
            // Frames are named Name + "_2DAni_" + index, starting from "_01".
            aSprite.spriteName = aSpAni2dData.Name + "_2DAni_01";
            aSprite.MakePixelPerfect();
            aAnamation.namePrefix = aSpAni2dData.Name + "_2DAni_";
            aAnamation.Reset();
        }
        else
        {
            Debug.Log("No Car 2D Atlas = " + aSpAni2dData.Name);
            aSprite.enabled = false;
            aAnamation.enabled = false;
        }

        // Two effect names get their own offsets; every effect sits at z -5.
        if (aSpAni2dData.Name == "SpeedUp2D")
        {
            gameObject.SetLocalPostion(new Vector3(2, -20, -5));
        }
        else if (aSpAni2dData.Name == "Star2D")
        {
            gameObject.SetLocalPostion(new Vector3(0, 12.5f, -5));
        }
        else 
        {
            gameObject.SetLocalPostion(new Vector3(0, 0, -5));
        }

        ID = _id;
        mMaxTime = _effValue;
        mTimer = 0.0f;
    }

    public void addTimer(float _effValue)
    {
        // A running effect is extended rather than restarted. With a limit of 5, a timer at 2 and
        // an added 4, it hides 7 seconds later.
        if (gameObject.activeSelf)
        {
            mMaxTime += _effValue;
        }
        else
        {
            mMaxTime = _effValue;
            mTimer = 0.0f;
            gameObject.SetActive(true);
        }
    }

    public bool isTheSame(byte _id)
    {
        return (ID == _id);
    }
}
