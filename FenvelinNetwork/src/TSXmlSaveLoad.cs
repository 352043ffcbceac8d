/*
 * Converts values of type T to XML with XmlSerializer and back, from strings or files, with an
 * optional one-byte XOR key. Key 0 keeps plain UTF-8 text. Any other key XORs each serialized byte
 * and holds the result as one char per byte under code page 28591, and loading must use the same
 * key to undo it. SaveXML and DeleteXML place files under XmlSaveLoadSet.mPath, while LoadXml and
 * LoadXmlEx use the path as given.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace Fenvelin.Network
{
	public static class XmlSaveLoadSet
	{
		public static string mPath=string.Empty;
	}
	public static class TSXmlSaveLoad<T>
	{
		#region Public
		public static T LoadStringXml(string xmlString)
		{
			if (xmlString == null)
				return default(T);
			return (T)_DeserializeXML(xmlString, 0, new Type[0]);
		}
		public static T LoadXml(string iFilePath)
		{
			return LoadXmlEx(iFilePath, 0);
		}
		public static T LoadXmlEx(string iFilePath, byte iEnCode)
		{
			FileInfo f = new FileInfo(iFilePath);
			if (!(f.Exists))
				return default(T);
			// XOR-ed files hold one byte a char, so they are read as Latin-1, as SaveXML writes them.
			StreamReader reader = new StreamReader(iFilePath, iEnCode == 0 ? Encoding.UTF8 : Encoding.GetEncoding(28591));
			string str = reader.ReadToEnd();
			reader.Close();
			return (T)_DeserializeXML(str, iEnCode, new Type[0]);
		}

		public static void SaveXML(string iFilePath, T iData)
		{
			SaveXML(iFilePath, iData, 0);
		}
		public static void SaveXML(string iFilePath, T iData, byte iEnCode)
		{
			string szStr = _SerializeXML(iData, iEnCode, new Type[0]);
			string szPath = XmlSaveLoadSet.mPath+"/";
			FileInfo f = new FileInfo(szPath + iFilePath);
			// File.Exists is false for a directory path, so CreateDirectory runs on every save; it
			// does nothing when the folder already exists.
			if (!System.IO.File.Exists(szPath))
				System.IO.Directory.CreateDirectory(szPath);
			StreamWriter writer;
			Encoding encoding = iEnCode == 0 ? new UTF8Encoding(false) : Encoding.GetEncoding(28591);
			// An existing file is deleted first. Both branches write with the chosen encoding, and
			// UTF-8 is written without a byte order mark.
			if (!f.Exists)
			{
				writer = new StreamWriter(f.FullName, false, encoding);
			}
			else
			{
				f.Delete();
				writer = new StreamWriter(f.FullName, false, encoding);
			}
			writer.Write(szStr);
			writer.Close();
		}

		public static void DeleteXML(string iFilePath)
		{
			FileInfo f = new FileInfo(XmlSaveLoadSet.mPath+"/" + iFilePath);
			f.Delete();
		}
		#endregion
		#region Private
		private static string _SerializeXML(object iData, byte iEnCode, Type[] iEType)
		{
			string szReturn	= null;
			MemoryStream mem = new MemoryStream();
			XmlSerializer xml = new XmlSerializer(typeof(T),iEType);
			XmlTextWriter xw= new XmlTextWriter(mem, Encoding.UTF8);
			xw.Formatting = Formatting.Indented;

			xml.Serialize(xw,iData);
			mem = (MemoryStream)xw.BaseStream;
			if (iEnCode == 0)
				szReturn = _Byte2String(mem.ToArray());
			else
			{
				byte[] bData = mem.ToArray();
				int jCount = bData.Length;
				// XOR with the same key is its own inverse. For example, key 0x01 turns byte 0x3C
				// into 0x3D, and the loop in _DeserializeXML turns it back.
				for (int i = 0; i < jCount; ++i)
					bData[i] = (byte)(bData[i] ^ iEnCode);
				szReturn = Encoding.GetEncoding(28591).GetString(bData);
			}
			return szReturn;
		}
		private static object _DeserializeXML(string iData, byte iEnCode, Type[] iEType)
		{
			XmlSerializer xml = new XmlSerializer(typeof(T), iEType);
			MemoryStream istr = null;
			if (iEnCode == 0)
				istr =  new MemoryStream(_String2Byte(iData));
			else
			{
				byte[] bData = Encoding.GetEncoding(28591).GetBytes(iData);
				int jCount = bData.Length;
				for (int i = 0; i < jCount; ++i)
					bData[i] = (byte)(bData[i] ^ iEnCode);
				istr = new MemoryStream(bData);
			}
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are ignored and no resolver is set, so the reader loads no external resources
			// while deserializing.
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			return xml.Deserialize(XmlReader.Create(istr, settings));
		}
		private static string _Byte2String(byte[] b)
		{
			UTF8Encoding utf8  = new UTF8Encoding();
			return utf8.GetString(b);
		}
		private static byte[] _String2Byte(string s)
		{
			UTF8Encoding utf8  = new UTF8Encoding();
			return utf8.GetBytes(s);
		}
		#endregion
	}
}
