/*
 * Reads the built Text and Configs assets with BinaryFormatter and loads them into TextPool and
 * Config. It then builds the GameData and CsRoleMgr instances and checks one gun, item, role and
 * formatted text row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using com.syvanex.data;
using Xunit;

public class GameDataTests
{
	static object Read(string asset)
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		// Walks up from the base directory until a parent holds Assets/<asset>. If none does,
		// GetDirectoryName reaches null past the root and Path.Combine throws.
		while (!Directory.Exists(Path.Combine(dir, "Assets", asset)))
			dir = Path.GetDirectoryName(dir);
		using (var stream = File.OpenRead(Path.Combine(dir, "Assets", asset, asset + ".bytes")))
			return new BinaryFormatter().Deserialize(stream);
	}

	[Fact]
	public void LoadsBuiltAssetsAndLooksUpRows()
	{
		TextPool.Load((TextMgr)Read("Text"));
		Config.initGameData((Dictionary<Type, object>)Read("Configs"));
		GameData.InitInstance();
		CsRoleMgr.InitInstance();

		Assert.Equal(30, GameData.instance.GetGun(11001).clip);
		Assert.Equal("Rifle", GameData.instance.getItem(11001).name);
		Assert.Equal("Raider", CsRoleMgr.instance.GetRoleById(201).name);
		Assert.Equal("Rank points: 12", TextPool.Get(436, 12));
	}
}
