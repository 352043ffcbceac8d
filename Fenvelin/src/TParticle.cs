/*
 * Component with a serialized array of entries, each holding one GameObject.
 */
using UnityEngine;
using System;

public class TParticle : MonoBehaviour 
{
	[Serializable]
	public class TParticleData
	{
		public	GameObject			mParticle;
	}
	public	TParticleData[]			ParticleAy;
}
