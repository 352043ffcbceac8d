using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Empty component whose only job is to give the test something to call `StartCoroutine` on.
	/// </summary>
	class Host : MonoBehaviour
	{
	}

	[Fact]
	public void GetChildGameObjectFollowsNestedPath()
	{
		Engine.Reset();
		GameObject root = new GameObject("Root");
		GameObject panel = new GameObject("Panel");
		GameObject button = new GameObject("Btn_Back");
		// The same helper is called in its static form here and as an extension on the next line.
		Extension.AddChild(root, panel);
		panel.AddChild(button);
		// The path is resolved one segment at a time, so "Panel/Btn_Back" goes from Root to Panel
		// and then to Btn_Back.
		Assert.Same(button, root.GetChildGameObject("Panel/Btn_Back"));
		Assert.Same(button, Extension.GetChildGameObject(panel.transform, "Btn_Back"));
	}

	[Fact]
	public void BundleTextAssetBecomesRows()
	{
		Engine.Reset();
		// The bundle is a zip archive with a `.unity3d` name, placed where `LoadAssetBundle` looks
		// for "LevelExp"; the XML inside is written as UTF-8 without a byte order mark.
		string file = Path.Combine(Application.persistentDataPath, "LevelExp.unity3d");
		using (ZipArchive zip = new ZipArchive(File.Create(file), ZipArchiveMode.Create)) {
			using (StreamWriter w = new StreamWriter(zip.CreateEntry("LevelExp.xml").Open(), new UTF8Encoding(false))) {
				w.Write("<?xml version=\"1.0\"?><ArrayOfLevelExp><LevelExp><Level>1</Level><Exp>0</Exp><TotalExp>0</TotalExp></LevelExp>"
					+ "<LevelExp><Level>2</Level><Exp>120</Exp><TotalExp>120</TotalExp></LevelExp></ArrayOfLevelExp>");
			}
		}
		List<LevelExp> rows = null;
		Host host = new GameObject("Host").AddComponent<Host>();
		host.StartCoroutine(GLoadBundle.LoadAssetBundle("LevelExp", bundle => rows = bundle.XmlToData<List<LevelExp>>("LevelExp")));
		// Loading finishes on a later frame, so the test ticks at most ten 0.02 s frames and stops
		// as soon as the callback has filled `rows`.
		for (int i = 0; i < 10 && rows == null; i++) {
			Engine.Tick(0.02f);
		}
		File.Delete(file);
		Assert.Equal(2, rows.Count);
		Assert.Equal(120, rows[1].TotalExp);
		// With no asset named "LevelExp" in the array, `XmlToData` returns null rather than
		// throwing.
		Assert.Null(new UnityEngine.Object[] { new TextAsset("Other", new byte[0]) }.XmlToData<List<LevelExp>>("LevelExp"));
	}

	[Fact]
	public void CarBodySlotReadsBackTheStoredSticker()
	{
		CarData car = new CarData(1, 10, 0, 0, 0, 0, 0, 0);
		car.SetItemIDByType(eAvatarType.Body, 20);
		Assert.Equal(20, car.GetItemIDByType(eAvatarType.Body));
		// Storing 20 in the Body slot leaves BodyGround at the 10 given to the constructor, so the
		// two slots are kept apart.
		Assert.Equal(10, car.GetItemIDByType(eAvatarType.BodyGround));
	}

	[Fact]
	public void AccountFileSavedLoadedAndAbsent()
	{
		IEnumerator init = TPlayerData.Init();
		// `Init` is drained synchronously because the test runs no frame loop.
		while (init.MoveNext()) {
		}
		TPlayerData data = TPlayerData.Self;
		bool inGame = false;
		// Deleting first makes the read fall back to defaults: `mShake` 1, with move speed 27.5
		// copied into `mBasciData`.
		data.DeletePlayerAccountXml(ref inGame);
		data.ReadPlayerAccountXml();
		Assert.Equal(1, data.mPlayerAccountData.mShake);
		Assert.Equal(27.5f, data.mBasciData.mMoveSpeed);

		data.mPlayerAccountData.mUuid = "uuid-1";
		data.mPlayerAccountData.mMoveSpeed = 30f;
		data.SetPlayerAccountXml();
		// Clearing the field makes the next assertions prove the values came back from the file.
		data.mPlayerAccountData = null;
		data.ReadPlayerAccountXml();
		Assert.Equal("uuid-1", data.mPlayerAccountData.mUuid);
		Assert.Equal(30f, data.mBasciData.mMoveSpeed);

		data.DeletePlayerAccountXml(ref inGame);
		data.ReadPlayerAccountXml();
		Assert.Equal(string.Empty, data.mPlayerAccountData.mUuid);
	}

	[Fact]
	public void PlayerStartsGameToLogoAndPortalStopsAtHiddenStrings()
	{
		Engine.Reset();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		StringWriter screen = new StringWriter();
		Console.SetOut(log);
		try {
			// The script waits 1.5 s, dumps the active objects, clicks a path that does not exist,
			// sends an unknown command and then quits.
			Player.Run(new StringReader("wait 1.5\ndump\nclick No/Such\nfly\nquit\nwait 5\n"), screen);
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("UIRoot/Camera/Anchor/LogoShowUI/FenvelinPanel", screen.ToString());
		Assert.Contains("Player: no active object: No/Such", screen.ToString());
		Assert.Contains("Player: unknown command: fly", screen.ToString());
		Assert.Contains("PortalClient Connect", log.ToString());
		Assert.Contains("at ResourceStrings", log.ToString());
	}
}
