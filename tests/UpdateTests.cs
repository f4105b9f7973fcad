// Tests: the resource update at the start (Updater against the resource site's updates folder).
using System;
using System.IO;
using Ionic.Zip;
using UnityEngine;
using Xunit;

/// <summary>
/// A newer resource version on the resource site: the start downloads its zip, unpacks it into the
/// device's storage, keeps the new local version and goes on to the server list and the login; a
/// broken zip stops the start at the code's failure notice.
/// </summary>
public class UpdateTests
{
	const string InitUI = "/Initialize/UIAnchor/InitUI(Clone)";

	static void Test(Action<string> writeZip, Action<Example.Host, string> job, string versions = "base:1\nupd3:3\n")
	{
		var server = StartTests.StartServer();
		string updates = Path.Combine(Path.GetTempPath(), "program-updates-" + Guid.NewGuid().ToString("N"));
		try
		{
			Directory.CreateDirectory(updates);
			File.WriteAllText(Path.Combine(updates, "versionInfo"), versions);
			writeZip(Path.Combine(updates, "upd3.zip"));
			server.state.updates = updates;
			var host = new Example.Host(new StringWriter());
			host.Start("Start");
			job(host, Application.persistentDataPath);
		}
		finally
		{
			server.Stop();
			Directory.Delete(updates, true);
		}
	}

	// The good update first: its start loads the game's data, which the stopped start reads when it
	// quits at the next launch in this process (SdkHandler.OnDestroy resets RechargeManager).
	[Fact]
	public void UpdatesThenLogsInAndBrokenZipStopsTheStart()
	{
		Test(zip => WriteZip(zip, "version 3"), (host, data) => {
			StartTests.RunUntil(host, () => GameObject.Find(InitUI + "/Servers/Local") != null);
			Assert.Equal("3", File.ReadAllText(Path.Combine(data, "localVersion")));
			Assert.Equal("version 3", File.ReadAllText(Path.Combine(data, "patch/notes.txt")));
			host.Execute("tap " + InitUI + "/Enter");
			StartTests.RunUntil(host, () => GameObject.Find("/Login/Login") != null);
		});
		Test(zip => File.WriteAllText(zip, "not a zip"), (host, data) => {
			StartTests.RunUntil(host, () => host.ScreenLines().Contains(InitUI + "/Status: Resource extraction failed"));
			host.Wait(1);
			Assert.Equal("1", File.ReadAllText(Path.Combine(data, "localVersion")));
			Assert.Null(GameObject.Find(InitUI + "/Servers/Local"));
		});
		// Two versions, the later one even: both are unpacked, and the start asks for a restart in
		// place of the server list.
		Test(zip => {
			WriteZip(zip, "version 3");
			WriteZip(Path.Combine(Path.GetDirectoryName(zip), "upd4.zip"), "version 4");
		}, (host, data) => {
			StartTests.RunUntil(host, () => File.Exists(Path.Combine(data, "localVersion")) && File.ReadAllText(Path.Combine(data, "localVersion")) == "4");
			host.Wait(3);
			Assert.Null(GameObject.Find(InitUI + "/Servers/Local"));
		}, "base:1\nupd3:3\nupd4:4\n");
	}

	static void WriteZip(string zip, string notes)
	{
		using (var z = new ZipFile())
		{
			z.AddEntry("patch/notes.txt", notes);
			z.Save(zip);
		}
	}
}
