/*
 * Scrolls a looping 3D backdrop. Init records four slot positions, finds the "Map" child and
 * starts two bundle loads: one for the map model and one for a sky texture chosen by the mission's
 * scene time. The map callback builds four copies of the Map object and places them in the slots,
 * and once those copies exist FixedUpdate starts scrolling. The sky callback textures the sky and
 * sets the flag that ends Init's wait. FixedUpdate then moves every copy forward, sends the
 * leading copy back to the rear slot and turns the sky slowly.
 */
using UnityEngine;
using System.Collections;

public class M3DMapManage : MonoBehaviour
{
	/// <summary>
	/// Number of map copies; the slot table, the four hand-written assignments in FinishBundleData
	/// and the loops in FixedUpdate all assume four.
	/// </summary>
	private const byte cMax3DMapCount = 4;
	private byte mNowIndex = 0;
	private float m3DMapGap = 0.1f;
	private Vector3 mEndPos = new Vector3(16.8575f, 1.042317f, 2.485607f);
	private GameObject mMap;
	private GameObject[] m3DMapAy;
	private Vector3[] m3DPosAy;
	private bool bLoadBundleFinish = false;
	private string m3DSceneName;
	private string mSkyName;
	private GameObject mSky;
	private GameObject mSkyAtlas;
	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Scrolls four map copies along +x each physics step while play is not stopped and the map
	/// bundle has loaded; the copy at mNowIndex is always the one farthest along x.
	/// </summary>
	void FixedUpdate()
	{
		if (!MGameSystem.Self.bGamePlayStop && m3DMapAy != null)
		{
			for (int i = 0; i < cMax3DMapCount; i++)
			{
				m3DMapAy[i].SetLocalPostion(new Vector3(m3DMapAy[i].transform.localPosition.x + m3DMapGap, m3DMapAy[i].transform.localPosition.y, m3DMapAy[i].transform.localPosition.z));
			}
			// Copy 0 starts at slot 0's x and must pass mEndPos.x, about 82 steps of 0.1. It then
			// jumps to slot 3 behind the others, and the next copy becomes the leader.
			if (m3DMapAy[mNowIndex].transform.localPosition.x > mEndPos.x)
			{
				m3DMapAy[mNowIndex].SetLocalPostion(m3DPosAy[3]);
				mNowIndex++;
				if (mNowIndex >= cMax3DMapCount)
				{
					mNowIndex = 0;
				}
			}
			//天空繞Z軸原地旋轉
			mSky.transform.Rotate(0, 0, -0.03f);
		}
	}

	public IEnumerator Init()
	{
		yield return true;

		m3DPosAy = new Vector3[cMax3DMapCount];
		m3DPosAy[0] = new Vector3(8.680807f, 1.042317f, 2.485607f);
		m3DPosAy[1] = new Vector3(0.6123256f, 1.042317f, 2.485607f);
		m3DPosAy[2] = new Vector3(-7.584085f, 1.042317f, 2.485607f);
		m3DPosAy[3] = new Vector3(-15.77885f, 1.042317f, 2.485607f);

		mMap = gameObject.GetChildGameObject("Map");

		Load3DMapBundle();

		// bLoadBundleFinish is set only by the sky callback, so Init ends only after the sky
		// texture has been applied.
		while (!bLoadBundleFinish)
		{
			yield return true;
		}
	}

	void Load3DMapBundle()
	{
		byte aSceneNumber = TMapManage.Self.mUI.mMapMission.mMapExteriorIndex;
		if (aSceneNumber < 10)
		{
			// Pads the scene number to two digits: 7 gives "Scene07" and 12 gives "Scene12".
			m3DSceneName = "Scene0" + aSceneNumber.ToString();
		}
		else if (aSceneNumber >= 10)
		{
			m3DSceneName = "Scene" + aSceneNumber.ToString();
		}
		MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(m3DSceneName, FinishBundleData));
		switch (TMapManage.Self.mUI.mMapMission.mSceneTime)
		{
			case eSceneTime.Day:
				mSkyName = "_sky"; break;
			case eSceneTime.Dusk:
				mSkyName = "_sky_Y"; break;
			case eSceneTime.Night:
				mSkyName = "_sky_N"; break;
		}
		// The sky name takes the exterior index unpadded, so index 3 at dusk gives "3_sky_Y".
		mSkyName = TMapManage.Self.mUI.mMapMission.mMapExteriorIndex.ToString() + mSkyName;
		MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle(mSkyName, FinishSkyBundleData));
	}

	private void FinishBundleData(UnityEngine.Object[] iBundle)
	{
		//取得地圖
		GameObject aMap = Extension.Load(iBundle, m3DSceneName) as GameObject;
		//建立出來
		GameObject aInst_map = Instantiate(aMap) as GameObject;
		mMap.AddChild(aInst_map);
		aInst_map.SetLocalPostion(Vector3.zero);
		aInst_map.SetLocalEulerAngles(Vector3.zero);
		aInst_map.transform.localScale = Vector3.one;
		aInst_map.SetActive(true);

		m3DMapAy = new GameObject[cMax3DMapCount];
		int i = 0;
		// The first slot reuses mMap itself. The clones are made after the bundle model has been
		// added, so each copy carries that model, and they go under mMap's parent as its siblings.
		m3DMapAy[i] = mMap;
		m3DMapAy[i].name = "Map" + (i + 1).ToString();
		i++;
		m3DMapAy[i] = Instantiate(mMap) as GameObject;
		m3DMapAy[i].name = "Map" + (i + 1).ToString();
		mMap.transform.parent.gameObject.AddChild(m3DMapAy[i]);

		i++;
		m3DMapAy[i] = Instantiate(mMap) as GameObject;
		m3DMapAy[i].name = "Map" + (i + 1).ToString();
		mMap.transform.parent.gameObject.AddChild(m3DMapAy[i]);

		i++;
		m3DMapAy[i] = Instantiate(mMap) as GameObject;
		m3DMapAy[i].name = "Map" + (i + 1).ToString();
		mMap.transform.parent.gameObject.AddChild(m3DMapAy[i]);

		for (i = 0; i < cMax3DMapCount; i++)
		{
			m3DMapAy[i].transform.localEulerAngles = new Vector3();
			m3DMapAy[i].SetLocalPostion(m3DPosAy[i]);
		}
	}
	private void FinishSkyBundleData(UnityEngine.Object[] iBundle)
	{
		mSky = TActManage.Self.mActController.gameObject.GetChildGameObject("sky");
		Texture aTex = Extension.Load(iBundle, mSkyName) as Texture;
		mSky.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", aTex);
		bLoadBundleFinish = true;
	}
}
