/*
 * Drives the startup logo sequence as a timed state machine in Update that stays idle until
 * EndLoadingFadeOut sets bFadeOut. The Mask object is destroyed after 0.5 seconds, then the
 * Fenvelin logo stays for 2 seconds, after which this object is hidden, the black fade starts and
 * the version check coroutine is launched. Init must run first so mSocial is found and hidden.
 */
using System;
using System.Collections;
using UnityEngine;

public class MLogoShow : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (this.bFadeOut)
		{
			this.mDeltaTime += Time.deltaTime;
			// Nothing moves on from Social, and SocialLogo is never reached from Mask, so the
			// sequence here is Mask, then FenvelinLogo, then Null.
			if (this.mType != eLogoType.Social)
			{
				if (this.mType == eLogoType.Mask)
				{
					if (!this.bDelete && this.mDeltaTime >= 0.5f)
					{
						this.mDeltaTime = 0f;
						this.bDelete = true;
						UnityEngine.Object.Destroy(GameObject.Find("Mask"));
						this.mType = eLogoType.FenvelinLogo;
					}
				}
				else if (this.mType == eLogoType.SocialLogo)
				{
					if (this.mDeltaTime >= 2f)
					{
						this.mType = eLogoType.FenvelinLogo;
						this.mDeltaTime = 0f;
						this.mSocial.gameObject.SetActive(false);
					}
				}
				else if (this.mType == eLogoType.FenvelinLogo)
				{
					if (this.mDeltaTime >= 2f)
					{
						this.mType = eLogoType.Null;
						this.mDeltaTime = 0f;
						base.gameObject.SetActive(false);
						TFadeBlack.Self.mUI.StartFadeOut();
						MGameSystem.Self.StartCoroutine(TCheckVersion.Init());
					}
				}
			}
		}
	}

	public void Init()
	{
		this.mSocial = base.gameObject.GetChildGameObject("SocialPanel").GetComponent<UIPanel>();
		this.mFenvelin = base.gameObject.GetChildGameObject("FenvelinPanel").GetComponent<UIPanel>();
		this.mSocial.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only raises the flag; the coroutine yields once and ends, so the sequence itself advances in
	/// Update.
	/// </summary>
	public IEnumerator EndLoadingFadeOut()
	{
		this.bFadeOut = true;
		yield return true;
		yield break;
	}

	private const float cFadeOutTime = 2f;

	private const float cFadeOutValue = 0.01f;

	/// <summary>
	/// Starting state, so the Mask step runs first.
	/// </summary>
	private eLogoType mType = eLogoType.Mask;

	private UIPanel mSocial;

	private UIPanel mFenvelin;

	private bool bFadeOut;

	private float mDeltaTime;

	private bool bDelete;
}
