/*
 * Shows the fire button under the Trigger object of the game UI. Init must run first to find the
 * Drag and Fire sprites and the pixel scale. Draw shows one sprite at a position, and Reset hides
 * both.
 */
using UnityEngine;
class TriggerWindow
{
	private Transform trigger;
	private Transform panel;
	private UISprite drag;
	private UISprite fire;
	private float scales;
	public void Init()
	{
		trigger = GameObject.Find("/GameUI(Clone)/Camera/Trigger").transform;
		panel = trigger.FindChild( "Panel" );
		drag = panel.FindChild( "Drag" ).gameObject.GetComponent<UISprite>();
		fire = panel.FindChild( "Fire" ).gameObject.GetComponent<UISprite>();
		scales = UIRoot.GetPixelSizeAdjustment( trigger.gameObject ); 
	}
	public void Draw( float alpha, float x, float y, bool shooted )
	{
		if( alpha <= 0 )
		{
			Reset();
			return;
		}
		NGUITools.SetActive( drag.gameObject, !shooted );
		NGUITools.SetActive( fire.gameObject, shooted );
		if( shooted )
		{
			fire.alpha = alpha;
		}
		else
		{
			drag.alpha = alpha;
		}
		// Positions are multiplied by the UI pixel-size adjustment so touch coordinates land in
		// the UI's scaled space. Reset parks the trigger at 360, -180 in the same units.
		trigger.localPosition = new Vector3( scales * x, scales * y, 2f );

	}

	public void Reset()
	{
		NGUITools.SetActive( drag.gameObject, false );
		NGUITools.SetActive( fire.gameObject, false );
		trigger.localPosition = new Vector3( scales * 360f, scales * -180f, 2f );
	}
}
