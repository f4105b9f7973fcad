/*
 * Lazily created shared holder for a tab, a position and an equipment group index.
 */
using UnityEngine;

public class CurrentPicker {
	private static CurrentPicker mCurrentPicker;
	
	public static CurrentPicker instance {
		get{
			return mCurrentPicker ?? (mCurrentPicker = new CurrentPicker());
		}
	}
	
	public int tab;
	public int position;
	public int equipGroup;
}
