/*
 * Level row that TLevelExpData deserializes from XML, with two experience fields.
 */
using UnityEngine;

public class LevelExp
{
	public byte Level;

	public int Exp;

	public int TotalExp;
}
