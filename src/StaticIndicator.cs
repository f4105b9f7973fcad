using UnityEngine;

/// <summary>
/// A row of page marks under a carousel: Render shows one mark per page, setCurrentIndicator
/// lights the mark of the page shown. With hideInactive a single page shows no mark.
/// </summary>
public class StaticIndicator : MonoBehaviour
{
	public UISprite[] marks;
	public string activeSprite;
	public string inactiveSprite;
	public bool hideInactive;

	private int current;

	public void Render(int count)
	{
		bool show = !(hideInactive && count <= 1);
		for (int i = 0; i < marks.Length; i++)
			marks[i].gameObject.SetActive(show && i < count);
		setCurrentIndicator(current);
	}

	public void setCurrentIndicator(int index)
	{
		current = index;
		for (int i = 0; i < marks.Length; i++)
			marks[i].spriteName = i == index ? activeSprite : inactiveSprite;
	}
}
