/*
 * Stores one record's identity, mission and result values as public fields, with no behaviour.
 */
using UnityEngine;

public class MBasicData : MonoBehaviour
{
    public int Index;
    public int ID;
    public string ProductID;
    public string SocialID;
    public string Name;
    public bool bAsk;
    public int MissionID;
    public byte Result;
}
