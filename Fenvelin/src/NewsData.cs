/*
 * One news entry read from XML: text, color name and optional link.
 */
using System.Xml.Serialization;
using UnityEngine;

public class NewsData
{
	public string UseColor;
	public string Contents;
	public string URL;
}
