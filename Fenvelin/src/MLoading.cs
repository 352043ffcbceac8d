/*
 * Setting bClose hides this object at its next Update, then clears the flag.
 */
using UnityEngine;

public class MLoading : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (this.bClose)
		{
			this.bClose = false;
			base.gameObject.SetActive(false);
		}
	}

	private const float cChangeTime = 0.2f;

	private GameObject mLoadingObj;

	public bool bClose;
}
