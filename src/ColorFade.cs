/*
 * Builds a full-screen GUITexture from a 1x1 texture of the chosen color. It fades the alpha in,
 * holds, fades it out, then destroys both the object and the texture.
 */
using UnityEngine;
using System.Collections;

public class ColorFade : MonoBehaviour {

	public Color color;
	public float fadeTime = 1f;
	public float fadeAlpha = 0.5f;
	public float fadeInTime = 0.2f;
	public float fadeOutTime = 0.5f;
	
	public void Start () {
		Texture2D coloredTexture = new Texture2D(1, 1);
      	coloredTexture.SetPixel(0, 0, color);
      	coloredTexture.Apply();
		
		GUITexture guiTexture = gameObject.AddComponent<GUITexture>();
		// GUITexture positions are in viewport units, so (0.5, 0.5) is the screen center, and the
		// inset set below spans the whole screen around that point.
		gameObject.transform.position = new Vector3(0.5f, 0.5f, 1000);
      	gameObject.guiTexture.texture = coloredTexture;
		
		StartCoroutine(DoFade(true));
		
		guiTexture.pixelInset = new Rect(-Screen.width/2f, -Screen.height/2f, Screen.width, Screen.height);
	}
	
	IEnumerator DoFade (bool destroyTexture) {
		Vector4 tempColorVec = (Vector4)guiTexture.color;
		tempColorVec.w = 0;
		guiTexture.color = tempColorVec;
		
		float time = 0;
		while(time < fadeInTime) {
			time += Time.deltaTime;
			
			float lerp = time/fadeInTime;
			// Squaring the progress eases the fade in: halfway through fadeInTime, the alpha is a
			// quarter of fadeAlpha.
			tempColorVec.w = Mathf.Lerp(0, fadeAlpha, lerp * lerp);
			
			guiTexture.color = tempColorVec;
			yield return 0;
		}
		
		// The hold time is whatever is left of fadeTime. With the defaults that is 1 - 0.2 - 0.5 =
		// 0.3 seconds; a negative result means there is no hold.
		float midTime = fadeTime - fadeInTime - fadeOutTime;
		if(midTime > 0) {
			tempColorVec.w = fadeAlpha;
			guiTexture.color = tempColorVec;
			yield return new WaitForSeconds(midTime);
		}
		
		time = 0;
		while(time < fadeOutTime) {
			time += Time.deltaTime;
			tempColorVec.w = Mathf.Lerp(fadeAlpha, 0, time/fadeOutTime);
			guiTexture.color = tempColorVec;	
			yield return 0;
		}
			
		if(destroyTexture) {
			Object.Destroy(gameObject);
			Object.Destroy(guiTexture.texture);
		}
	}
}
