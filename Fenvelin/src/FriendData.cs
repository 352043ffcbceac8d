/*
 * Holds one friend's profile, picture and status flags as plain public fields, with no behaviour.
 */
using UnityEngine;

//好友數據
public class FriendData {
	public string mID;
	public string mName;
	public byte mLV;
	public string mLoginTime;
	public bool bPlay;
	public string mPicURL;
	public Texture2D mPicTexture;
	public bool bAsk;
	public bool bReAsk;
}
