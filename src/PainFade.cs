/*
 * Covers the screen with a one-pixel texture of the chosen color. The texture fades in to 30%
 * opacity over half of fadeLength and back out over the other half. Then the object and the
 * texture are destroyed.
 */
using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour
{
	public Color color;
	
	public float fadeLength;
	
	public void Start()
	{
		var texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, color);
		texture.Apply();
		
		var guiTexture = gameObject.AddComponent<GUITexture>();
		
		transform.position = new Vector3(0.5f, 0.5f, 1000);
		
		guiTexture.texture = texture;

		StartCoroutine(DoFade(true));
		
		guiTexture.pixelInset = new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
	}
	
	IEnumerator DoFade(bool destroyTexture)
	{
		var tempColorVec = (Vector4)guiTexture.color;
		tempColorVec.w = 0;
		guiTexture.color = tempColorVec;
		
		var time = 0f;
		var halfLength = fadeLength / 2;
		while (time < halfLength)
		{
			time += Time.deltaTime;
			// Example: with fadeLength 2, halfLength is 1, so at time 0.5 the alpha is 0.15; Lerp
			// clamps its rate, so an overshooting last frame still lands on 0.3.
			tempColorVec.w = Mathf.Lerp(0, 0.3f, time/halfLength);
			guiTexture.color = tempColorVec;
			yield return 0;
		}
		
		time = 0;
		while (time < halfLength)
		{
			time += Time.deltaTime;
			tempColorVec.w = Mathf.Lerp(0.3f, 0, time/halfLength);
			guiTexture.color = tempColorVec;
			yield return 0;
		}
		
		Destroy(gameObject);
		if (destroyTexture)
		{
			Destroy(guiTexture.texture);
		}
	}
}
