using UnityEngine;

/// <summary>
/// The gift pack panel of the activity form; SelectedGiftId is the pack it opens on.
/// </summary>
public class PackPanel : MonoBehaviour
{
	public static int SelectedGiftId;
}
