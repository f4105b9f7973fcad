using UnityEngine;

/// <summary>
/// Chat bubble over a team member's card.
/// </summary>
public class TeamChatMessage : MonoBehaviour
{
	public UILabel message;
}
