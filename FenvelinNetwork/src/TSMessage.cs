/*
 * Builds, serializes and parses the packets exchanged between client and server. A TSMessage holds
 * an action ID and three ordered parameter lists (bytes, ints, strings). encode lays these out
 * after a 20-byte header, sums the payload into a checksum and, when TSConfig.SECURITY is set,
 * encrypts everything past the first 12 bytes with TSSecurity. decode reverses the steps: marker
 * and size check, decryption, checksum check, then rebuilding the lists. Both ends must agree on
 * TSConfig.SECURITY and its key and salt, or decode rejects the packet.
 */
using System.Collections.Generic;
using System;
using System.Text;
using Fenvelin;
using Fenvelin.Network;

namespace Fenvelin.Network {
/// <summary>
/// Client-Server message packet format
/// Message package content
/// 4 bytes HEADER '#','T','P','#'
/// 4 bytes SIZE
/// 4 bytes CHECKSUM
/// 2 bytes Action ID
/// 2 bytes byte count
/// 2 bytes int count
/// 2 bytes string count
/// Message content
/// 1 byte[] Byte array
/// 4 byte[] Int array
/// string array contentstring1\tcontentstring2\t...
/// </summary>
public class TSMessage
{
	/// <summary>
	/// The first 12 bytes (marker, SIZE, CHECKSUM) are never encrypted. Everything from
	/// OFFSET_ACTION on is covered by the checksum and by encryption, and parameter data starts at
	/// OFFSET_DATA.
	/// </summary>
	public const int OFFSET_HEADER = 0;
	public const int OFFSET_CHECKSUM = 8;
	public const int OFFSET_SIZE = 4;
	public const int OFFSET_ACTION = 12;
	public const int OFFSET_byteCount = 14;
	public const int OFFSET_INTCOUNT = 16;
	public const int OFFSET_STRINGCOUNT = 18;
	public const int OFFSET_DATA = 20;

	/// <summary>
	/// Stays UInt16.MaxValue until a constructor sets it; the string constructor stores the ID that
	/// ActionTable returns for the name.
	/// </summary>
	ushort action = UInt16.MaxValue;
	List<byte> byteParams = new List<byte>();
	List<int> intParams = new List<int>();
	List<string> stringParams = new List<string>();

	public TSMessage(string actionName) {
		action = ActionTable.getInstance().getActionID(actionName);
	}
	
	public TSMessage(ushort action) {
		this.action = action;
	}
	
	public ushort GetAction() {
		return action;
	}
	
	public int GetByteCount() {
		return byteParams.Count;
	}
		
	public int GetIntCount() {
		return intParams.Count;
	}
		
	public int GetStringCount() {
		return stringParams.Count;
	}
		
		public void AddByte(byte val) {
			byteParams.Add(val);
		}
		
		public void AddInt(int val) {
			intParams.Add(val);
		}

	/// <summary>
	/// A null string is logged and dropped, so it is left out of GetStringCount and of the encoded
	/// string count.
	/// </summary>
	public void AddString(string val) {
		if (val == null) {
			TSDebug.err("ActionName:\"NullActionString\"!");
			return;
		}

		stringParams.Add (val);
	}
	
	public byte GetByte(int index) {
		return byteParams[index];
	}
	
	public int GetInt(int index) {
		return intParams[index];
	}
	
		public string GetString(int index) {
			return stringParams[index];
		}

		/// <summary>
		/// Returns null instead of throwing when a packet is malformed, mismatched or cannot be
		/// decrypted. size is the number of valid bytes in data, which may be longer than size but
		/// not shorter.
		/// </summary>
		public static TSMessage decode(byte[] data, uint size) {
			ByteOrder parser = new ByteOrder ();
			if (data == null || size < OFFSET_ACTION || size > data.Length)
				return null;
			if(data[0]!='#')
				return null;
			if(data[1]!='T')
				return null;
			if(data[2]!='P')
				return null;
			if(data[3]!='#')
				return null;

			//check server message size.
			uint recordSize = parser.bytesToUInt32(data,OFFSET_SIZE);
			TSDebug.LogVerbose("RecordSize:"+recordSize+",PacketSize:"+size);
			// SIZE in the header must equal the received length. For an encrypted packet this is
			// the cipher text length, because encode rewrites SIZE after encrypting.
			if(recordSize != size)
			{
				TSDebug.err("Server/Client Message Not Correct!!");
				return null;
			}

			//if message is encrypt, then do Decrypt!
			if (TSConfig.SECURITY) {
				TSDebug.LogVerbose("Packets Decrypting...");
				try {
					// Decrypts bytes 12 to size-1, then rebuilds data as the original 12-byte
					// prefix followed by the plain text and sets size to that length. The stored
					// SIZE field is left unchanged, and only size is used from here on.
					byte[] toD = new byte[size - OFFSET_ACTION];
					Array.Copy (data, TSMessage.OFFSET_ACTION, toD, 0, toD.Length);
					byte[] decMsg = new TSSecurity (TSConfig.KeyBytes, TSConfig.SaltBytes).Decrypt (toD);
					byte[] firstData = new byte[OFFSET_ACTION];
					Array.Copy (data, 0, firstData, 0, firstData.Length);
					Array.Resize (ref data, firstData.Length+decMsg.Length);
					Array.Copy (firstData, 0, data, 0, firstData.Length);
					Array.Copy (decMsg, 0, data, TSMessage.OFFSET_ACTION, decMsg.Length);
					size = (uint)(firstData.Length+decMsg.Length);

				} catch (Exception e) {
					TSDebug.err ("Decode Message Exception:" + e.Message);
					TSDebug.err (e.StackTrace);
					return null;
				}
			}

			//check payload checksum.
			uint localCheckSum = parser.bytesToUInt32 (data, OFFSET_CHECKSUM);
			// The checksum is a uint sum of every payload byte from OFFSET_ACTION up to size,
			// wrapping on overflow; for example, bytes 1, 2 and 250 sum to 253. It is compared
			// after decryption because encode sums the plain text.
			uint serverCheckSum = 0;
			for (uint i = 0; i < size - OFFSET_ACTION; i++) {
				serverCheckSum += data [OFFSET_ACTION + i];
			}
			TSDebug.LogVerbose ("LocalCheckSum:" + localCheckSum + ",ServerCheckSum:" + serverCheckSum);
			if (localCheckSum != serverCheckSum) {
				TSDebug.err ("CheckSum Error!!!");
				return null;
			}

			if (size < OFFSET_DATA || size > data.Length) {
				TSDebug.err ("Server/Client Message Not Correct!!");
				return null;
			}

			//read message action
			ushort action = parser.bytesToUInt16 (data, OFFSET_ACTION);
			TSMessage ret = new TSMessage (action);

			int byteCount = parser.bytesToUInt16 (data, OFFSET_byteCount);
			int intCount = parser.bytesToUInt16 (data, OFFSET_INTCOUNT);
			int stringCount = parser.bytesToUInt16 (data, OFFSET_STRINGCOUNT);

			// The byte and int sections must fit after the header, and whatever remains, possibly
			// nothing, is the string section. Example: size 29 with 1 byte and 1 int leaves
			// 29-20-1-4 = 4 string bytes.
			if (byteCount + intCount * 4 > (int)size - OFFSET_DATA) {
				TSDebug.err ("Server/Client Message Not Correct!!");
				return null;
			}

			//read byte params
			for (int i = 0; i < byteCount; i++) {
				ret.AddByte (data [TSMessage.OFFSET_DATA + i]);
			}

			//read int params
			for (int i = 0; i < intCount; i++) {
				// Ints follow the byte params at 4 bytes each, are read with ByteOrder and are
				// cast back to signed.
				ret.AddInt ((int)parser.bytesToUInt32 (data, TSMessage.OFFSET_DATA + byteCount + (i * 4)));
			}

			//read string parameters
			int StringBytesCount = (int)size - OFFSET_DATA - byteCount - intCount * 4;

			byte[] StringBytes = new byte[StringBytesCount];
			Array.Copy (data, OFFSET_DATA + byteCount + intCount * 4, StringBytes, 0, StringBytesCount);
			List<byte> stringBuffer = new List<byte> ();
			stringBuffer.Capacity = StringBytes.Length;

			// The whole string section is decoded as UTF-8 and split on tab, so a string that
			// itself contains a tab comes back as separate pieces. Only the first stringCount
			// pieces are kept, and each has its trailing NUL characters trimmed.
			String strData = Encoding.UTF8.GetString (StringBytes);
			String[] subStrings = strData.Split ('\t');
			if (stringCount > subStrings.Length) {
				TSDebug.err ("Server/Client Message Not Correct!!");
				return null;
			}
			// Read the strings array count
			for (int i = 0; i < stringCount; i++) {
				ret.AddString (subStrings [i].TrimEnd ((char)0));
			}

			return ret;
		}

		/// <summary>
		/// Returns [marker][SIZE][CHECKSUM][action and counts][bytes][ints][tab-joined strings],
		/// encrypted past byte 12 when TSConfig.SECURITY is set. Returns null if encryption throws.
		/// </summary>
		public static byte[] encode(TSMessage msg) {
			//calculate entire message length
			ByteOrder parser = new ByteOrder ();
			// Each string adds its UTF-8 byte count plus one tab, and the tab after the last
			// string is then taken off. Example: "ab" and "c" give (2+1)+(1+1)-1 = 4 bytes.
			int stringActualDataLength = 0;
			for (int i = 0; i < msg.stringParams.Count; i++) {
				int length = Encoding.UTF8.GetBytes (msg.stringParams [i]).Length;
				stringActualDataLength += length + 1;
			}
			if (msg.stringParams.Count > 0) {
				stringActualDataLength -= 1;
			}

			// OFFSET_ACTION + 8 equals OFFSET_DATA. With 1 byte, 1 int and the strings above, the
			// length is 20+1+4+4 = 29.
			uint packetLength = (uint)(OFFSET_ACTION + 8 + (msg.byteParams.Count) + (msg.intParams.Count * 4) + (stringActualDataLength));
			byte[] ret = new byte[packetLength];
		
			//write protocol header TSP#
			ret [0] = (byte)'#';
			ret [1] = (byte)'T';
			ret [2] = (byte)'P';
			ret [3] = (byte)'#';

			//write receiveSize;
			byte[] packlen = parser.uint32ToBytes (packetLength);
			ret [4] = packlen [0];
			ret [5] = packlen [1];
			ret [6] = packlen [2];
			ret [7] = packlen [3];

			//write actionId;
			byte[] actionId = parser.ushortToBytes (msg.action);
			ret [12] = actionId [0];
			ret [13] = actionId [1];

			//write byteparam count
			byte[] byteParamCount = parser.ushortToBytes ((ushort)msg.byteParams.Count);
			// Each count is stored in 16 bits, so a list must hold at most 65535 entries to be
			// read back as written.
			ret [14] = byteParamCount [0];
			ret [15] = byteParamCount [1];		

			//write intparam count
			byte[] intParamCount = parser.ushortToBytes ((ushort)msg.intParams.Count);
			ret [16] = intParamCount [0];
			ret [17] = intParamCount [1];		

			//write stringparam count
			byte[] stringParamCount = parser.ushortToBytes ((ushort)msg.stringParams.Count);
			ret [18] = stringParamCount [0];
			ret [19] = stringParamCount [1];		

			//write byte params
			for (int i = 0; i < msg.byteParams.Count; i++) {
				ret [OFFSET_DATA + i] = msg.byteParams [i];
			}

			//write int params
			int intStart = OFFSET_DATA + msg.byteParams.Count;
			for (int i = 0; i < msg.intParams.Count; i++) {
				byte[] buff = parser.uint32ToBytes ((uint)msg.intParams [i]);
				ret [intStart + i * 4] = buff [0];
				ret [intStart + i * 4 + 1] = buff [1];
				ret [intStart + i * 4 + 2] = buff [2];
				ret [intStart + i * 4 + 3] = buff [3];
			}

			//write string params
			int stringStart = OFFSET_DATA + msg.byteParams.Count + msg.intParams.Count * 4;
			int stringByteCount = 0;
			for (int i = 0; i < msg.stringParams.Count; i++) {
				byte[] buff = Encoding.UTF8.GetBytes (msg.stringParams [i]);
				Array.Copy (buff, 0, ret, stringStart + stringByteCount, buff.Length);

				if (i == msg.stringParams.Count - 1) {
					stringByteCount += buff.Length;
				} else {
					ret [stringStart + stringByteCount + buff.Length] = 0x09;
					stringByteCount += buff.Length + 1;
				}
			}

			//calculate and write checksum
			UInt32 checkSum = 0;
			// The checksum covers the finished plain payload from OFFSET_ACTION and is computed
			// before encryption, which matches what decode checks after decrypting.
			for (int i = 0; i < packetLength - OFFSET_ACTION; i++) {
				checkSum += ret [OFFSET_ACTION + i];
			}
			byte[] checkSumByte = parser.uint32ToBytes (checkSum);
			ret [8] = checkSumByte [0];
			ret [9] = checkSumByte [1];
			ret [10] = checkSumByte [2];
			ret [11] = checkSumByte [3];

			//encrypt packet
			if (TSConfig.SECURITY) {
				TSDebug.LogVerbose ("Packets Encrypting...");
				try {
					// The 12-byte prefix is copied unencrypted and the rest is encrypted. SIZE is
					// then overwritten with the new total, because the cipher text length can
					// differ from the plain one, while CHECKSUM keeps the plain-text sum.
					byte[] toD = new byte[packetLength - OFFSET_ACTION];
					Array.Copy (ret, OFFSET_ACTION, toD, 0, (packetLength - OFFSET_ACTION));
					byte[] encMsg = new TSSecurity (TSConfig.KeyBytes, TSConfig.SaltBytes).Encrypt (toD);
					byte[] totalMsg = new byte[TSMessage.OFFSET_ACTION + encMsg.Length];
					Array.Copy (ret, 0, totalMsg, 0, TSMessage.OFFSET_ACTION);
					encMsg.CopyTo (totalMsg, TSMessage.OFFSET_ACTION);
					totalMsg [0] = 0x23;
					totalMsg [1] = 0x54;
					totalMsg [2] = 0x50;
					totalMsg [3] = 0x23;
					parser.uint32ToBytes ((uint)totalMsg.Length).CopyTo (totalMsg, 4);
					TSDebug.LogVerbose ("Packets Encryption Complite. Length:" + totalMsg.Length + "(Bytes)");
					return totalMsg;
				} catch (Exception e) {
					TSDebug.err ("Encode Message Exception:" + e.Message);
					TSDebug.err (e.StackTrace);
					return null;
				}
			} else {
				TSDebug.LogVerbose ("Packets Encrypt Disable, PCAKET LENGTH:"+ret.Length+"(Bytes)");
				return ret;
			}
		}

		/// <summary>
		/// Joins each parameter list with ';'. If any joined list is longer than 256 characters,
		/// the whole dump goes to the verbose log; otherwise it goes to the notice log.
		/// </summary>
		public static void MessageDump(TSMessage msg)
		{
			string metaStr = string.Empty;
			
			metaStr += "ByteParamCount:"+msg.GetByteCount()+";";
			metaStr += "IntParamCount:"+msg.GetIntCount()+";";
			metaStr += "StringParamCount:"+msg.GetStringCount();
			
			string byteStr = string.Empty;
			for(int i=0;i<msg.GetByteCount();i++)
			{
				byteStr += msg.GetByte(i)+";";
			}
			
			string intStr = string.Empty;
			for(int i=0;i<msg.GetIntCount();i++)
			{
				intStr += msg.GetInt(i)+";";
			}
			
			string stringparamStr = string.Empty;
			for(int i = 0; i < msg.GetStringCount();i++)
			{
				stringparamStr += msg.GetString(i) +";";
			}

			if (stringparamStr.Length > 256 || intStr.Length > 256 || byteStr.Length > 256) {
				TSDebug.LogVerbose("Message Parameters:");
				TSDebug.LogVerbose("StringParam:"+stringparamStr);
				TSDebug.LogVerbose("IntParam:"+intStr);
				TSDebug.LogVerbose("ByteParam:"+byteStr);
				TSDebug.LogVerbose(metaStr);
				TSDebug.LogVerbose("Message Action:"+msg.GetAction());
				TSDebug.LogVerbose("Message Parameters:");
			} else {
				TSDebug.LogNotice("Message Parameters:");
				TSDebug.LogNotice("StringParam:"+stringparamStr);
				TSDebug.LogNotice("IntParam:"+intStr);
				TSDebug.LogNotice("ByteParam:"+byteStr);
				TSDebug.LogNotice(metaStr);
				TSDebug.LogNotice("Message Action:"+msg.GetAction());
				TSDebug.LogNotice("Message Parameters:");
			}

		}
		
		/// <summary>
		/// Prints hex without leading zeros, so byte 5 appears as 0x5 and 255 as 0xff. size must
		/// not exceed data.Length, and dumps of more than 512 bytes go to the verbose log.
		/// </summary>
		public static void HexDump(byte[] data,int size)
		{
			string str = "Packet Dump:";
			for (int i = 0; i < size; i++) {
				str += "0x"+Convert.ToString(data[i],16)+";";
			}

			if(size>512)
			{
				TSDebug.LogVerbose (str);
			}	
			else
			{
				TSDebug.LogNotice (str);
			}
		}
	}

	/// <summary>
	/// T server parameter base.
	/// </summary>
	public class TSParameterBase
	{
		public TSParameterBase ()
		{

		}
	}
}
