/// <summary>
/// Only the mail id and the unread flag are written to the local file, so read state survives
/// restarts and is matched back to mail by id.
/// </summary>
public class MailXmlData
{
	public string mMailID = null;
	public bool bNew = false;
}

/// <summary>
/// One mail entry held in the player's mail list.
/// </summary>
public class MailData
{
    public int mID = 0;
	public eMailType mType = eMailType.Gift_Ticket;
	public byte mGameResult = (byte)eWinOrLose.Win;
	public string mMailID = null;
	public bool bNew = false;
	public string mSender = null;
	public string mUID = null;
	public string mSendTime = null;
	public int mValue = 0;

	public MailData( string iMailID, eMailType iType, string iUID, string iSender, string iSendTime, bool iNew, byte iResult, int iValue )
	{
		mMailID = iMailID;
		mType = iType;
		mUID = iUID;
		mSender = iSender;
		mSendTime = iSendTime;
		bNew = iNew;
		mGameResult = iResult;
		mValue = iValue;
	}	
}
