/*
 * Component with a serialized array of entries, each holding one GameObject.
 */
using UnityEngine;
using System;


public class TMesh : MonoBehaviour 
{
	[Serializable]
	public class TMeshData
	{
		public	GameObject			mMeshObj;
	}
	public TMeshData[]			mMeshDataAy;
}
