using UnityEngine;

/// <summary>
/// Chat bubble over a team member's card: shows a message for duration seconds.
/// </summary>
public class TeamChatMessage : MonoBehaviour
{
	public UILabel message;
	public float duration = 3f;

	public void SetText(string content)
	{
		message.text = content;
		gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", duration);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
