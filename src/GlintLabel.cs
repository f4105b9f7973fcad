/*
 * Guide label that bobs back and forth to draw attention. Set picks one of four directions.
 * OnEnable lays out the background sprite and text for that direction and starts Glinting, which
 * moves both along one axis every frame. Disable ends the loop, after which the coroutine
 * deactivates the object. Set must be called before enabling, because layout is computed only in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;


public class GlintLabel : GuideLabel
{
	const float Duration = 0.5f;
	const float GlintOffset = 15f;
	
	static readonly Vector3 VerBgOffset = new Vector3(0, 48, 0);
	static readonly Vector3 VerBgScale = new Vector3(64, 96, 1);
	static readonly Vector3 VerLabelOffset = new Vector3(0, 46, 0);
	
	static readonly Vector3 HorBgOffset = new Vector3(-48, 0, 0);
	static readonly Vector3 HorBgScale = new Vector3(96, 64, 1);
	static readonly Vector3 HorLabelOffset = new Vector3(-54, -2, 0);
	
	Vector3 bgPosition;
	Vector3 labelPosition;
	
	/// <summary>
	/// Generation counter. The loop runs only while this equals its own ticket, so Disable (which
	/// resets it to 0) or a new OnEnable stops an older loop.
	/// </summary>
	int glintIndex = 0;
	/// <summary>
	/// Latest ping-pong phase, from 0 to 1.
	/// </summary>
	float ppValue = 0;
	
	GlintDirection direction = GlintDirection.Down;
	
	
	protected override void OnEnable()
	{
		base.OnEnable();
		UpdateInfo();
		StartCoroutine(Glinting());
	}
	
	public void Disable()
	{
		glintIndex = 0;
	}
	
	public void Set(GlintDirection dir)
	{
		this.direction = dir;
	}	
	
	void UpdateInfo()
	{
		
		// Up and Left mirror Down and Right by negating the same offsets. The background is turned
		// in 90 degree steps, and the label sits one unit along Vector3.back from its offset.
		switch(direction)
		{
		case GlintDirection.Up:
			bgMsg.cachedTransform.localPosition = -VerBgOffset;
			bgMsg.cachedTransform.localScale = VerBgScale;
			bgMsg.cachedTransform.localEulerAngles = Vector3.forward * 270;
			
			label.cachedTransform.localPosition = -VerLabelOffset + Vector3.back;
			break;
		case GlintDirection.Down:
			bgMsg.cachedTransform.localPosition = VerBgOffset;
			bgMsg.cachedTransform.localScale = VerBgScale;
			bgMsg.cachedTransform.localEulerAngles = Vector3.forward * 90;
			
			label.cachedTransform.localPosition = VerLabelOffset + Vector3.back;
			break;
		case GlintDirection.Left:
			bgMsg.cachedTransform.localPosition = -HorBgOffset;
			bgMsg.cachedTransform.localScale = HorBgScale;
			bgMsg.cachedTransform.localEulerAngles = Vector3.forward * 0;
			
			label.cachedTransform.localPosition = -HorLabelOffset + Vector3.back;
			break;
		case GlintDirection.Right:
			bgMsg.cachedTransform.localPosition = HorBgOffset;
			bgMsg.cachedTransform.localScale = HorBgScale;
			bgMsg.cachedTransform.localEulerAngles = Vector3.forward * 180;
			
			label.cachedTransform.localPosition = HorLabelOffset + Vector3.back;
			break;
		}
		
		// The laid-out spots are saved so that each frame's offset is added to them rather than
		// piling up.
		bgPosition = bgMsg.cachedTransform.localPosition;
		labelPosition = label.cachedTransform.localPosition;
	}
	
	IEnumerator Glinting()
	{
		int tmpIndex = ++glintIndex;
		
		float time = 0;
		ppValue = 0;
		while (tmpIndex == glintIndex)
		{
			// PingPong over Duration, divided by Duration, gives a phase from 0 to 1 that rises
			// for 0.5 seconds and falls for 0.5 seconds. The offset maps that phase to -15 to +15
			// units: phase 0 gives -15, 0.5 gives 0 and 1 gives +15.
			ppValue = Mathf.PingPong(time, Duration) / Duration;

			Vector3 offset = ((ppValue - 0.5f)*2 * GlintOffset) * Direction;
			
			bgMsg.cachedTransform.localPosition = bgPosition + offset;
			label.cachedTransform.localPosition = labelPosition + offset;
			
			yield return 0;
			
			time += Time.deltaTime;
		}
		
		// Reached only after glintIndex changes.
		gameObject.SetActive(false);
	}
	
	Vector3 Direction
	{
		get
		{
			switch(direction)
			{
			case GlintDirection.Up:
			case GlintDirection.Down:
				return Vector3.up;
			case GlintDirection.Left:
			case GlintDirection.Right:
				return Vector3.right;
			}
			// For the four listed directions this is never reached. Any other value gives no
			// movement.
			return Vector3.zero;
		}
	}
}
