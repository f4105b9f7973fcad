/*
 * Once the battle begins, sets the attached camera to clear only depth; it listens for
 * Battle_Begin from Awake until OnDestroy.
 */
using UnityEngine;

public class CameraFixedUp : MonoBehaviour
{
	void Awake()
	{
        EventManager.AddListener(BattleEvent.Battle_Begin, onBattleBegin);
	}

	void onBattleBegin(GameEvent evt)
	{
		this.gameObject.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
	}

	void OnDestroy()
	{
		EventManager.RemoveListener(BattleEvent.Battle_Begin, onBattleBegin);
	}
}
