/*
 * Drives a 3D backdrop behind the menu screens, made of a background sprite, a ground cube, two
 * lights, a scrolling cover sprite and an effect sprite. Init finds all of these under
 * "GarageBody" and must run before any other method. Each screen method poses the lights and
 * ground and swaps the background atlas. Some backgrounds and grounds come from asset bundles,
 * whose loading coroutines call back into LoadBGFinish and LoadGroundFinish. Update runs two
 * independent animations each frame: the cover sprite rising out of view, and the background
 * brightening toward white.
 */
using UnityEngine;

public class MGarage : MonoBehaviour
{
	GameObject mGround;
	UISprite mBGSprite;
	UISprite mScrollBGSprite;
	public GameObject mExitObj;
	Light mMainLight;
	Light mSecLight;
	bool bScroll;
	/// <summary>
	/// Distance the cover sprite has risen in the current scroll. It returns to 0 only when a
	/// scroll completes.
	/// </summary>
	float mScrollCount;
	/// <summary>
	/// Set by CreateToLobby, and cleared by Update once the background's red channel reaches 1.
	/// </summary>
	bool bToMenuMain;
	Texture mTexture;
	const string cBGStr = "RaceMessageBG_";
	const string cGroundStr = "RaceMessageGround_";
	/// <summary>
	/// Added once per Update call and not scaled by Time.deltaTime, so scroll speed follows the
	/// frame rate.
	/// </summary>
	const float cScrollHeight = 0.004f;
	GameObject mEffObj;
	UISprite mEffSprite;
	Shader mVictoryShader;
	Shader mLoseShader;
	/// <summary>
	/// The bundle callbacks read these names when they run, so they use whatever names were set
	/// most recently.
	/// </summary>
	string mBGName;
	string mGroundName;

	void Start() {
	
	}

	void Update() {
		if(bScroll)
		{
			mScrollBGSprite.gameObject.SetLocalPostion(new Vector3(	mScrollBGSprite.gameObject.transform.localPosition.x, 
																	mScrollBGSprite.gameObject.transform.localPosition.y + cScrollHeight,
			                                                        mScrollBGSprite.gameObject.transform.localPosition.z));
			mScrollCount += cScrollHeight;
			// The scroll ends after the sprite has moved its own height. For example, a
			// localScale.y of 1.0 takes about 1.0 / 0.004 = 250 frames.
			if(mScrollCount >= mScrollBGSprite.transform.localScale.y)
			{
				mScrollCount = 0.0f;
				mScrollBGSprite.gameObject.SetActive(false);
				bScroll = false;
			}
		}
		if(bToMenuMain)
		{
			// Each RGB channel gains deltaTime per frame and alpha is kept. Starting from 0.117,
			// the background reaches white in about 0.88 s. Only red is tested to stop.
			mBGSprite.color = new Color(	mBGSprite.color.r + Time.deltaTime,
			                            	mBGSprite.color.g + Time.deltaTime,
			                            	mBGSprite.color.b + Time.deltaTime,
			                            	mBGSprite.color.a);
			if(mBGSprite.color.r >= 1.0f)
			{
				bToMenuMain = false;
			}
		}
	}
	public void Init()
	{
		mVictoryShader = Shader.Find("Unlit/Texture");
		mLoseShader = Shader.Find("Diffuse");
		mGround = Extension.GetChildGameObject(gameObject, "GarageBody/Cube");
		mGround.SetActive(true);
		mBGSprite = Extension.GetChildGameObject(gameObject, "GarageBody/BG").GetComponent<UISprite>();
		mScrollBGSprite = Extension.GetChildGameObject(gameObject, "GarageBody/ScrollBG").GetComponent<UISprite>();
		// An empty marker at a fixed offset under this object. It is public so other code can read
		// its position.
		mExitObj = new GameObject("Exit");
		gameObject.AddChild(mExitObj);
		mExitObj.SetLocalPostion(new Vector3(-1.872864f, -0.450000f, -0.1816729f));
		mMainLight = Extension.GetChildGameObject(gameObject, "GarageBody/MainLight").GetComponent<Light>();
		mSecLight = Extension.GetChildGameObject(gameObject, "GarageBody/SecLight").GetComponent<Light>();
		// The secondary light stays off until CreateToLobby or MainMenuScreen enables it.
		// LoseScreen only reconfigures it.
		mSecLight.gameObject.SetActive(false);
		mEffObj = Extension.GetChildGameObject(gameObject, "GarageBody/EffectObj");
		mEffSprite = Extension.GetChildGameObject(mEffObj, "EffSprite").GetComponent<UISprite >();
	}

	public void CreateCarScreen()
	{
		
		// MyCarScreen runs last and calls CloseGround, so the ground posed here ends up inactive.
		mBGSprite.color = new Color(0.117f, 0.117f, 0.117f, 1.0f);
		mGround.SetLocalPostion(new Vector3(0.02423096f, -0.1225705f, 0.7924496f));
		mGround.SetEulerAngles(new Vector3(0.0f, 205.0057f, 0.0f));
		mGround.SetLocalScale(new Vector3(3.0f, 0.1f, 3.0f));
		mMainLight.type = LightType.Spot;
		mMainLight.range = 5.0f;
		mMainLight.spotAngle = 50.0f;
		mMainLight.intensity = 2.0f;
		mMainLight.gameObject.SetLocalPostion(new Vector3(0.01312256f, 2.237027f, -0.1770467f));
		mMainLight.gameObject.SetEulerAngles(new Vector3(59.85567f, 2.156874f, 10.46948f));
		MyCarScreen();
	}
	public void CreateToLobby()
	{
		// The fade starts from the background's current color, and Update carries it on.
		bToMenuMain = true;
		mGround.SetActive(false);
		mMainLight.type = LightType.Directional;
		mMainLight.intensity = 0.2f;
		mSecLight.gameObject.SetActive(true);
	}
	public void MainMenuScreen()
	{
		// LobbyScreen runs first. The lines below then force a white background, which also ends
		// any running fade on the next Update.
		LobbyScreen();
		mBGSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		mBGSprite.transform.localPosition = new Vector3(0.0f, 0.6496491f, 2.296032f);
		mGround.gameObject.SetActive(false);
		// Resets the cover sprite to its start position, starts it rising, and plays the door
		// sound.
		SetScrollActive(true);
		mMainLight.type = LightType.Directional;
		mMainLight.intensity = 0.2f;
		mSecLight.gameObject.SetActive(true);
		mSecLight.type = LightType.Directional;
		mSecLight.intensity = 0.25f;
		mSecLight.gameObject.SetLocalPostion(Vector3.zero);
		mSecLight.gameObject.SetEulerAngles(new Vector3(336.411f, 0.0f, 0.0f));
	}
	public void BossMessageScreen() {
		// The mission's SceneType names both bundles. The two coroutines run independently on
		// MGameSystem, so either callback may finish first.
		MissionData aData = TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex);
		mBGName = aData.SceneType.ToString();
		//取得BG
		MGameSystem.Self.StartCoroutine(
			GLoadBundle.LoadAssetBundle(cBGStr + mBGName ,LoadBGFinish));
		mGround.SetLocalEulerAngles(Vector3.zero);
		mGroundName = cGroundStr + aData.SceneType.ToString();
		MGameSystem.Self.StartCoroutine(
			GLoadBundle.LoadAssetBundle(mGroundName , LoadGroundFinish));

	}
	public void LoseScreen()
	{
		mBGSprite.color = new Color(0.1921f, 0.1921f, 0.1921f, 1.0f);
		mMainLight.type = LightType.Spot;
		mMainLight.range = 5.0f;
		mMainLight.spotAngle = 40.0f;
		mMainLight.intensity = 2.0f;
		mMainLight.gameObject.SetLocalPostion(new Vector3(0.0f, 2.578093f, 0.366392f));
		mMainLight.gameObject.SetEulerAngles(new Vector3(79.3773f, 0.0f, 0.0f));
		mSecLight.type = LightType.Spot;
		mSecLight.range = 5.0f;
		mSecLight.spotAngle = 30.0f;
		mSecLight.intensity = 0.5f;
		mSecLight.gameObject.SetLocalPostion(new Vector3(0.0f, -0.6647959f, -1.522455f));
		mSecLight.gameObject.SetEulerAngles(new Vector3(336.411f, 0.0f, 0.0f));
		// Replaces the shader on the ground's first material. LoadGroundFinish switches it back to
		// mVictoryShader. The ground's active state is left unchanged here.
		mGround.transform.renderer.materials[0].shader = mLoseShader;
		mGround.SetLocalScale(new Vector3(5.0f, 0.1f, 3.0f));
		mGround.SetLocalEulerAngles(Vector3.zero);
	}
	public void SetScrollActive(bool iActive)
	{
		bScroll = iActive;
		// The sprite is shown even when iActive is false, which leaves the cover parked at its
		// start position without moving.
		mScrollBGSprite.gameObject.SetActive(true);
		mScrollBGSprite.gameObject.SetLocalPostion(new Vector3(0.0f, 0.5103699f, -1.0f));
		MGameSystem.Self.mMusic.AddSE("sound_door02");
	}
	/// <summary>
	/// Same placement as SetScrollActive, but it leaves bScroll unchanged and plays no sound.
	/// </summary>
	public void ReScrollPos() 
	{
		mScrollBGSprite.gameObject.SetActive(true);
		mScrollBGSprite.gameObject.SetLocalPostion(new Vector3(0.0f, 0.5103699f, -1.0f));
	}

	public void CloseGround()
	{
		mGround.SetActive(false);
	}

	public void SetLvUPEffActive(bool iActive) {
		Debug.Log("SetLvUPEffActive");
		// The effect root is placed and scaled first, and then its sprite gets the level-up atlas.
		mEffObj.SetLocalPostion(new Vector3(0, 0, 1.100933f));
		mEffObj.SetLocalScale(new Vector3(0.02321189f,0.02321189f,0.02321189f));

		GameObject aGameObject = GBuild.LoadPrefab("Atlas/LvUpEffect");
		UIAtlas aTempAtlas = aGameObject.GetComponent<UIAtlas>();
		mEffSprite.atlas = aTempAtlas;
		mEffSprite.spriteName = "level-up_e01";
		mEffSprite.MakePixelPerfect ();
		// Only namePrefix is set here. Loop and framesPerSecond keep whatever SetLoseEffActive
		// last set, so after a lose effect the level-up animation does not loop.
		mEffSprite.gameObject.GetComponent<UISpriteAnimation>().namePrefix = "level-up_e0";
		// Toggles the sprite's parent together with the sprite, so both must be active for the
		// effect to show.
		mEffSprite.transform.parent.gameObject.SetActive (iActive);
		mEffSprite.alpha = 1.0f;
		mEffSprite.gameObject.SetActive(iActive);
	}
	
	public void SetLoseEffActive(bool iActive) {
		Debug.Log("SetLoseEffActive");
		// Unlike the level-up version, this toggles the sprite before configuring it. It then
		// resets the animation and plays it once at 8 frames per second.
		mEffSprite.gameObject.SetActive(iActive);
		mEffObj.SetLocalPostion(new Vector3(0.006347656f, 0.5716877f, 0.1557881f));
		mEffObj.SetLocalScale(new Vector3(0.006320461f,0.006320461f,0.006320461f));


		GameObject aGameObject = GBuild.LoadPrefab("Atlas/LoseAtlas");
		UIAtlas aTempAtlas = aGameObject.GetComponent<UIAtlas>();
		mEffSprite.atlas = aTempAtlas;
		mEffSprite.spriteName = "001";
		mEffSprite.MakePixelPerfect ();
		mEffSprite.alpha = 1.0f;
		mEffSprite.gameObject.GetComponent<UISpriteAnimation>().Reset();
		mEffSprite.gameObject.GetComponent<UISpriteAnimation>().loop = false;
		mEffSprite.gameObject.GetComponent<UISpriteAnimation>().namePrefix = "0";
		mEffSprite.gameObject.GetComponent<UISpriteAnimation>().framesPerSecond = 8;
		mEffSprite.transform.parent.gameObject.SetActive (iActive);
	}
	/// <summary>
	/// Returns the one sprite shared by the level-up and lose effects.
	/// </summary>
	public UISprite GetLvUPEffSprite() {
		return mEffSprite;
	
	}
	public void LobbyScreen()
	{
		// LobbyScreen, MyCarScreen and StoreScreen follow the same pattern. Each loads an atlas
		// prefab, picks its sprite, places the background at the same fixed spot and hides the
		// ground.
		GameObject aGameObject = GBuild.LoadPrefab("Atlas/3DSceneAtlas/3DScene_Lobby");
		UIAtlas aAtlas = aGameObject.GetComponent<UIAtlas>();
		mBGSprite.atlas = aAtlas;
		mBGSprite.spriteName = "BG_Lobby";
		mBGSprite.transform.localPosition = new Vector3(0.0f, 0.6496491f, 2.296032f);
		CloseGround();
	}
	public void MyCarScreen()
	{
		GameObject aGameObject = GBuild.LoadPrefab("Atlas/3DSceneAtlas/3DScene_MyCar");
		UIAtlas aAtlas = aGameObject.GetComponent<UIAtlas>();
		mBGSprite.atlas = aAtlas;
		mBGSprite.spriteName = "BG_MyCar";
		mBGSprite.transform.localPosition = new Vector3(0.0f, 0.6496491f, 2.296032f);
		CloseGround();
	}
	public void StoreScreen()
	{
		GameObject aGameObject = GBuild.LoadPrefab("Atlas/3DSceneAtlas/3DScene_Store");
		UIAtlas aAtlas = aGameObject.GetComponent<UIAtlas>();
		mBGSprite.atlas = aAtlas;
		mBGSprite.spriteName = "BG_Store";
		mBGSprite.transform.localPosition = new Vector3(0.0f, 0.6496491f, 2.296032f);
		CloseGround();
	}
	public void Set3DBackGround(string iScreen)
	{
		// The three built-in names are handled locally. Any other string is treated as a scene
		// name for the bundles "RaceMessageBG_" + name and "RaceMessageGround_" + name.
		switch (iScreen)
		{
		case "BG_Lobby" :
			LobbyScreen();
			break;
		case "BG_MyCar":
			MyCarScreen();
			break;
		case "BG_Store":
			StoreScreen();
			break;
		default:
			mBGName = iScreen;
			//取得BG
			MGameSystem.Self.StartCoroutine(
				GLoadBundle.LoadAssetBundle(cBGStr + mBGName ,LoadBGFinish));
			mGroundName = cGroundStr + iScreen;
			MGameSystem.Self.StartCoroutine(
				GLoadBundle.LoadAssetBundle(mGroundName , LoadGroundFinish));
			break;
		}
	}
	public void LoadGroundFinish(Object[] iBundle) {
		// Looks up the asset by the same name as its bundle. The texture goes on the first
		// material, the shader becomes unlit, and the ground is shown.
		mTexture = Extension.Load(iBundle, mGroundName) as Texture;
		
		mGround.transform.renderer.materials[0].mainTexture = mTexture;
		mGround.transform.renderer.materials[0].shader = mVictoryShader;
		mGround.SetActive(true);
	}
	public void LoadBGFinish(Object[] iBundle) {
		// The atlas prefab carries the full bundle name, but the sprite is the bare scene name.
		// Bundle backgrounds sit higher and nearer (y 0.97, z 2.0) than the built-in ones (y 0.65,
		// z 2.296).
		GameObject aGameObject = Extension.Load(iBundle, cBGStr + mBGName, typeof(GameObject)) as GameObject;
		UIAtlas aTempAtlas = aGameObject.GetComponent<UIAtlas>();
		mBGSprite.atlas = aTempAtlas;
		mBGSprite.spriteName = mBGName;
		mBGSprite.transform.localPosition = new Vector3(0.0f, 0.9703503f , 2.0f);
	}
}
