/*
 * Drives the three screen managers in turn. WindowMgr loads and hides a window by name, DialogMgr
 * shows the match help that its close button shuts, and ModalMgr loads a confirm box whose No
 * reports through Done. Each manager is released first, so the current and empty checks start with
 * no open screen.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void OpensAndClosesScreensByName()
	{
		WindowMgr.Release();
		DialogMgr.Release();
		ModalMgr.Release();
		Window window = WindowMgr.LoadWindow("OfflineWindow");
		Assert.IsType<StandAloneWindow>(window);
		Assert.Same(window, WindowMgr.current);
		Assert.True(window.gameObject.activeSelf);
		WindowMgr.Hide(window);
		Assert.False(window.gameObject.activeSelf);
		Assert.Null(WindowMgr.current);

		HelpDialog.Help(HelpDialog.Type.Match);
		HelpDialog help = Assert.IsType<HelpDialog>(DialogMgr.currentDialog);
		Assert.Equal("MatchHelp", help.name);
		help.close.SendMessage("OnClick");
		Assert.False(help.gameObject.activeSelf);
		Assert.True(DialogMgr.IsEmpty);

		ConfirmBox box = Assert.IsType<ConfirmBox>(ModalMgr.Load("ConfirmBox"));
		ConfirmBox.Style? answer = null;
		box.Show("Quit?", null, ConfirmBox.Type.YesNo);
		box.Done = style => answer = style;
		box.no.SendMessage("OnClick");
		Assert.Equal(ConfirmBox.Style.No, answer);
		Assert.False(box.gameObject.activeSelf);
		Assert.True(ModalMgr.IsEmpty);
	}
}
