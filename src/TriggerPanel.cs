using UnityEngine;

/// <summary>
/// The fire area on the right of the screen. Region is the screen rectangle a touch must start
/// in to shoot (TouchRotator moves it with the finger); the button's image follows it.
/// </summary>
public class TriggerPanel : MonoBehaviour
{
	public static TriggerPanel Instance { get; private set; }

	public static Rect Region;

	public UISprite button;
	public Color idle = new Color(1f, 1f, 1f, 0.5f);
	public Color firing = Color.white;

	public void Awake()
	{
		Instance = this;
		Region = LLayout.TriggerRect;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Show()
	{
		Region = LLayout.TriggerRect;
		gameObject.SetActive(true);
		Draw(1f, Region.center.x, Region.center.y, false);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts the button under the finger (screen position) at the given alpha.
	/// </summary>
	public void Draw(float alpha, float x, float y, bool shooting)
	{
		if (button == null) return;
		Color color = shooting ? firing : idle;
		color.a *= alpha;
		button.color = color;
		Camera cam = UICamera.mainCamera;
		if (cam != null)
		{
			Vector3 world = cam.ScreenToWorldPoint(new Vector3(x, y, 0f));
			button.cachedTransform.position = new Vector3(world.x, world.y, button.cachedTransform.position.z);
		}
	}
}
