/*
 * Tests for the network layer: `TSMessage` frames, `SendBuffer` splitting a byte stream into
 * messages, the action id table, message dispatch, encrypted XML save and load, dispatch server
 * lookup, assembly loading by run type, and debug log levels. Several tests change static settings
 * on `TSConfig` or `TSDebug` and put them back in `finally` blocks. That shared state is why
 * parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenvelin.Network;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetworkTests
{
	/// <summary>
	/// One byte, two ints and three strings, one of them non-ASCII, so every field kind and UTF-8
	/// text pass through encode and decode.
	/// </summary>
	static TSMessage Sample()
	{
		TSMessage msg = new TSMessage(11001);
		msg.AddByte(3);
		msg.AddInt(5);
		msg.AddInt(-7);
		msg.AddString("ab");
		msg.AddString("c");
		msg.AddString("ä");
		return msg;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FrameRoundTrips(bool security)
	{
		// Both clear and encrypted frames must keep the same outer header: the four-byte marker,
		// then a little-endian int32 that holds the whole frame length.
		TSConfig.SECURITY = security;
		try {
			byte[] frame = TSMessage.encode(Sample());
			Assert.NotNull(frame);
			Assert.Equal(new byte[] { 0x23, 0x54, 0x50, 0x23 }, frame.Take(4).ToArray());
			Assert.Equal(frame.Length, BitConverter.ToInt32(frame, 4));
			TSSecurity aes = new TSSecurity(TSConfig.KeyBytes, TSConfig.SaltBytes);
			Assert.Equal(new byte[] { 1, 2, 3 }, aes.Decrypt(aes.Encrypt(new byte[] { 1, 2, 3 })));
			if (!security)
				Assert.Equal(new byte[] { 0xf9, 0x2a, 1, 0, 2, 0, 3, 0, 3, 5, 0, 0, 0, 0xf9, 0xff, 0xff, 0xff }, frame.Skip(12).Take(17).ToArray());
			TSMessage back = TSMessage.decode(frame, (uint)frame.Length);
			Assert.Equal(11001, back.GetAction());
			Assert.Equal(3, back.GetByte(0));
			Assert.Equal(new[] { 5, -7 }, new[] { back.GetInt(0), back.GetInt(1) });
			Assert.Equal(new[] { "ab", "c", "ä" }, new[] { back.GetString(0), back.GetString(1), back.GetString(2) });
			// 65535 bytes in the clear, more than 65535 once encrypted.
			TSMessage big = new TSMessage(11001);
			big.AddString(new string('x', 65515));
			byte[] bigFrame = TSMessage.encode(big);
			// The int32 length field still matches the frame length here, so frames longer than
			// 65535 bytes survive.
			Assert.Equal(bigFrame.Length, BitConverter.ToInt32(bigFrame, 4));
			Assert.Equal(65515, TSMessage.decode(bigFrame, (uint)bigFrame.Length).GetString(0).Length);
		} finally {
			TSConfig.SECURITY = false;
		}
	}

	[Fact]
	public void DecodeRefusesBadFrames()
	{
		byte[] frame = TSMessage.encode(Sample());
		byte[] badHeader = (byte[])frame.Clone();
		badHeader[1] = (byte)'X';
		// Decode returns null for a damaged marker, for a length one short of the frame, for a
		// payload byte changed after encoding, and for a buffer too short to hold a header.
		Assert.Null(TSMessage.decode(badHeader, (uint)frame.Length));
		Assert.Null(TSMessage.decode(frame, (uint)frame.Length - 1));
		byte[] badSum = (byte[])frame.Clone();
		badSum[20]++;
		Assert.Null(TSMessage.decode(badSum, (uint)frame.Length));
		Assert.Null(TSMessage.decode(frame, 4));
	}

	[Fact]
	public void SendBufferCutsStreamIntoMessages()
	{
		byte[] frame = TSMessage.encode(Sample());
		SendBuffer buffer = new SendBuffer();
		// Only the first 10 bytes arrive, which is not yet a whole frame, so no packet is ready
		// until the rest is appended.
		buffer.m_defaultPacketEventHandler(frame, 10);
		Assert.Null(buffer.getOnePacket());
		buffer.m_defaultPacketEventHandler(frame.Skip(10).ToArray(), frame.Length - 10);
		Assert.Equal(11001, buffer.getOnePacket().GetAction());
		Assert.Null(buffer.getOnePacket());

		// The two stray bytes in front are skipped before the first marker, and then both frames
		// come out in order.
		byte[] two = new byte[] { 0, 1 }.Concat(frame).Concat(frame).ToArray();
		buffer.m_defaultPacketEventHandler(two, two.Length);
		Assert.Equal("ab", buffer.getOnePacket().GetString(0));
		Assert.Equal("ab", buffer.getOnePacket().GetString(0));
		Assert.Null(buffer.getOnePacket());

		buffer.m_defaultPacketEventHandler(frame, 10);
		// `clear` drops the 10 buffered bytes, so the full frame that follows is parsed on its
		// own.
		buffer.clear();
		buffer.m_defaultPacketEventHandler(frame, frame.Length);
		Assert.NotNull(buffer.getOnePacket());
	}

	[Fact]
	public void ActionTableTakesHandedInIds()
	{
		// The table maps names to ids both ways. An unknown name gives ushort.MaxValue and an
		// unknown id gives null.
		MessageHandler handler = MessageHandler.Create(new Dictionary<string, ushort> { { "CSend_Login", 11001 }, { "SSend_NewSID", 11006 } });
		Assert.Equal(11001, new TSMessage("CSend_Login").GetAction());
		Assert.Equal("SSend_NewSID", handler.GetMessageClassName(11006));
		Assert.Equal(ushort.MaxValue, new TSMessage("CSend_Unknown").GetAction());
		Assert.Null(handler.GetMessageClassName(4242));
		// Built-in actions get the same ids in every table.
		ushort keepAlive = new TSMessage("ActionMessage").GetAction();
		// Rebuilding the table with no list keeps the ids of built-in actions such as
		// `ActionMessage` and `CSend_GetRemoteXml`.
		MessageHandler.Create(null);
		Assert.Equal(keepAlive, new TSMessage("ActionMessage").GetAction());
		Assert.Equal("CSend_GetRemoteXml", MessageHandler.Create(null).GetMessageClassName(new TSMessage("CSend_GetRemoteXml").GetAction()));
	}

	[Fact]
	public void ProcessMessageStopsAtHiddenStringsWithoutThrowing()
	{
		MessageHandler handler = MessageHandler.Create(null);
		ushort id = new TSMessage("SSend_GetRemoteXmlResult").GetAction();
		List<string> log = new List<string>();
		TSHandler.DebugEventHandler sink = m => log.Add(m);
		TSDebug.OnDebugMessage += sink;
		try {
			// An empty message for a known action and a message with an unknown id are each
			// reported through `TSDebug` instead of throwing.
			handler.ProcessMessage(new TSMessage(id), null);
			handler.ProcessMessage(new TSMessage(4242), null);
		} finally {
			TSDebug.OnDebugMessage -= sink;
		}
		Assert.Contains(log, m => m.Contains("SSend_GetRemoteXmlResult failed"));
		Assert.Contains(log, m => m.Contains("Unknown action id:4242"));
	}

	public class Account
	{
		public string Name;
		public int Coins;
	}

	[Fact]
	public void XmlSaveLoadRoundTrips()
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		XmlSaveLoadSet.mPath = dir;
		// `SaveXML` joins the name to `XmlSaveLoadSet.mPath`, while `LoadXml` takes the full path.
		// The overloads with 0xAA use a byte key that must match on both sides, and a missing file
		// loads as null.
		TSXmlSaveLoad<Account>.SaveXML("a.xml", new Account { Name = "n", Coins = 9 });
		Account back = TSXmlSaveLoad<Account>.LoadXml(Path.Combine(dir, "a.xml"));
		Assert.Equal("n", back.Name);
		Assert.Equal(9, back.Coins);
		TSXmlSaveLoad<Account>.SaveXML("x.xml", new Account { Name = "n", Coins = 9 }, 0xAA);
		Assert.Equal(9, TSXmlSaveLoad<Account>.LoadXmlEx(Path.Combine(dir, "x.xml"), 0xAA).Coins);
		Assert.Null(TSXmlSaveLoad<Account>.LoadXml(Path.Combine(dir, "none.xml")));
	}

	[Fact]
	public void DispatchServerInfoMatchesGameAndCore()
	{
		TSConfig.dispatchServerList.Clear();
		TSConfig.dispatchServerList.Add(new DispatchServer { GameName = "Game", CoreName = "A", IP = "first" });
		TSConfig.dispatchServerList.Add(new DispatchServer { GameName = "Game", CoreName = "B", IP = "second" });
		// A match needs both the game name and the core name, so "C" finds nothing even though the
		// game name matches.
		Assert.Equal("second", TSConfig.GetDispatchServerInfo("Game", "B").IP);
		Assert.Null(TSConfig.GetDispatchServerInfo("Game", "C"));
		TSConfig.dispatchServerList.Clear();
	}

	[Fact]
	public void ReleaseRunTypesLoadTheServerAssembly()
	{
		string runType = TSConfig.RUNTYPE;
		// Both run types ask for an assembly named "TunnelServerDLL"; the resolver answers with
		// the test assembly so the load can be seen.
		ResolveEventHandler resolve = (sender, args) => args.Name == "TunnelServerDLL" ? typeof(NetworkTests).Assembly : null;
		AppDomain.CurrentDomain.AssemblyResolve += resolve;
		try {
			TSConfig.RUNTYPE = "RELEASE";
			Assert.Same(typeof(NetworkTests).Assembly, TSConfig.GetAssembly());
			TSConfig.RUNTYPE = "RUNGLOBAL";
			Assert.Same(typeof(NetworkTests).Assembly, TSConfig.GetAssembly());
		} finally {
			AppDomain.CurrentDomain.AssemblyResolve -= resolve;
			TSConfig.RUNTYPE = runType;
		}
	}

	[Fact]
	public void DebugLevelsFilterInfo()
	{
		int level = TSConfig.DEBUGLEVEL;
		List<string> log = new List<string>();
		TSHandler.DebugEventHandler sink = m => log.Add(m);
		TSDebug.OnDebugMessage += sink;
		try {
			TSConfig.DEBUGLEVEL = 1;
			TSDebug.LogNotice("notice1");
			TSDebug.info("info1");
			TSConfig.DEBUGLEVEL = 2;
			TSDebug.LogNotice("notice2");
			TSDebug.LogVerbose("verbose2");
			TSConfig.DEBUGLEVEL = 0;
			TSDebug.info("info0");
			TSDebug.err("err0");
		} finally {
			TSDebug.OnDebugMessage -= sink;
			TSConfig.DEBUGLEVEL = level;
		}
		// Only the last space-separated word of each line is compared. The expected result keeps
		// `info` at level 1, notices at level 2 with a "Debug:" prefix, and `err` at level 0, and
		// it drops notice1, verbose2 and info0.
		Assert.Equal(new[] { "info1", "Debug:notice2", "err0" }, log.Select(m => m.Substring(m.LastIndexOf(' ') + 1)).ToArray());
	}
}
