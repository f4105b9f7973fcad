using UnityEngine;

/// <summary>
/// Label inside a draggable panel, for text longer than the panel.
/// </summary>
public class DraggableLabel : MonoBehaviour
{
	public UILabel label;

	public void SetContent(string content)
	{
		label.text = content;
	}
}
