/*
 * Pairs a byte ID with the name that prefixes atlas and sprite names.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SpAni3dData
{
	public byte  ID;
	public string  Name;
}
