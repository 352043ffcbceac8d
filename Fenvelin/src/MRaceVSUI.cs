/*
 * Plays the "VS" intro animation before a race. Init caches two panels, hides the second one, puts
 * the V and S sprites at their start points and registers two sound effects. Update runs the
 * timeline: for the first 0.5 seconds it fades in the first panel and slides both sprites toward
 * their end points. After that it snaps them into place once, shows the second panel and starts
 * spinning the light. Finish, run as a coroutine, ends the intro by starting the tutorial or the
 * race, setting weather particles and freeing the VS screen.
 */
using System.Collections;
using UnityEngine;

public class MRaceVSUI : MonoBehaviour
{
    private float mTimer = 0.0f;
    private const float cLightTime = 0.5f;
    private const float cLight_1Time = 0.2f;

    private UIPanel mLightPanel;
    private UIPanel mLightPanel_1;

    private GameObject mLight;
    private GameObject mVObj;
    private GameObject mSObj;

    private bool bRotate = false;

    private bool bStart = true;

    private Vector3 mVStartPos = new Vector3(-231.6814f, 341.0242f, -2f);
    private Vector3 mVEndPos = new Vector3(-40.81249f, 23.15262f, -2f);
    private float mVLength = 0;

    private Vector3 mSStartPos = new Vector3(216.5341f, -331.1498f, -2f);
    private Vector3 mSEndPos = new Vector3(37.04115f, -38.36109f, -2f);
    private float mSLength = 0;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        mTimer += Time.deltaTime;

        if (mTimer <= cLightTime)
        {
            // The ratio goes from 0 to 1 over cLightTime. For example, 0.25 seconds in gives alpha
            // 0.5 and puts the sprites halfway along their paths.
            mLightPanel.alpha = mTimer / cLightTime;

            mVObj.transform.localPosition = Vector3.Lerp(mVStartPos, mVEndPos, mTimer / cLightTime);
            mSObj.transform.localPosition = Vector3.Lerp(mSStartPos, mSEndPos, mTimer / cLightTime);
        }
        else
        {
            // Runs only once. The last frame of the slide may stop short of 1, so this snaps the
            // alpha and both positions to their final values.
            if (bStart)
            {
                bStart = false;

                bRotate = true;

                mLightPanel.alpha = 1.0f;
                mLightPanel_1.gameObject.SetActive(true);

                mVObj.transform.localPosition = mVEndPos;
                mSObj.transform.localPosition = mSEndPos;
            }
        }

        if (bRotate)
        {
            // Turns the light 100 degrees per second around the z axis, independent of frame rate.
            mLight.transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 100));
        }
    }

    public void Init()
    {
        mLightPanel = gameObject.GetChildGameObject("LightPanel").GetComponent<UIPanel>();
        mLightPanel_1 = gameObject.GetChildGameObject("LightPanel_1").GetComponent<UIPanel>();
        mLightPanel_1.gameObject.SetActive(false);

        mLight = mLightPanel.gameObject.GetChildGameObject("Light");

        mVObj = mLightPanel_1.GetChildGameObject("Sprite_V");
        mVObj.transform.localPosition = mVStartPos;
        mSObj = mLightPanel_1.GetChildGameObject("Sprite_S");
        mSObj.transform.localPosition = mSStartPos;

        mVLength = Vector3.Distance(mVStartPos, mVEndPos);
        mSLength = Vector3.Distance(mSStartPos, mSEndPos);

        MGameSystem.Self.mMusic.AddSE("sound_vs01");
        MGameSystem.Self.mMusic.AddSE("sound_vs02");
    }


    public IEnumerator Finish()
    {
        // Waits one frame before switching to the 3D camera and starting the race.
        yield return true;

        MGameSystem.Self.Set3DCameraActive(true);

        if (TNoviceTuitional.Self != null)
        {
            // 教學新手殺手TwT...
            TNoviceTuitional.Self.SetNoviceObjPos(new Vector3(10000.0f, 0.0f, -175.0f));
            TNoviceTuitional.Self.SetActive(true);
        }
        else
        {
            // 直接開始比賽
            TInverse.Self.mInverseUI.ClickReadyBtn();
        }

        // Spawns the weather particles for the current map's mission weather in front of the 2D
        // camera, using the z offset -300.
        TParticleMgr.Self.mParticle.SetParticle((eWeatherParticle)TMapManage.Self.mUI.mMapMission.mWeather, MGameSystem.Self.m2DCamera, new Vector3(0, 0, -300));

        bRotate = false;

        MGameSystem.Self.StartCoroutine(TRaceVSUI.Free());
    }
}
