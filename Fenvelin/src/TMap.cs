/*
 * Component with a serialized array of entries, each holding one GameObject.
 */
using UnityEngine;
using System;

public class TMap : MonoBehaviour 
{
	[Serializable]
	public class TMapData
	{
		public	GameObject			mMapPanelObj;
	}
	public TMapData[]			mMapDataAy;
}
