using UnityEngine;
using client;
using client.data;

/// <summary>
/// The scoreboard: each side's kill list and, in its info part, the round's timer and team
/// scores. Shown while the hero fights and again while he waits to be reborn: his death hides it
/// with the other fighting panels, and the wait shows it again.
/// </summary>
public class StatePanel : MonoBehaviour
{
	public static StatePanel Instance { get; private set; }

	public SideRecord[] sides;
	public GameObject info;
	public GameObject vote;

	private AssetLoader loader;

	public void Awake()
	{
		Instance = this;
		loader = GetComponent<AssetLoader>() ?? gameObject.AddComponent<AssetLoader>();
		UIEventListener.Get(vote).onClick += OnVote;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void OnEnable()
	{
		EventManager.AddListener(BattleEvent.Player_Dead, OnDead);
		EventManager.AddListener(BattleEvent.Player_Born, OnChanged);
		ClientManager.ScoreChanged += OnScoreChanged;
	}

	public void OnDisable()
	{
		EventManager.RemoveListener(BattleEvent.Player_Dead, OnDead);
		EventManager.RemoveListener(BattleEvent.Player_Born, OnChanged);
		ClientManager.ScoreChanged -= OnScoreChanged;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		NGUITools.SetActive(vote, DataPool.CanVoteKick);
		Render();
	}

	/// <summary>Each line but the hero's offers its vote.</summary>
	void OnVote(GameObject go)
	{
		foreach (SideRecord side in sides)
		{
			side.EnableVote();
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowInfo(bool visible)
	{
		NGUITools.SetActive(info, visible);
	}

	void OnDead(GameEvent e)
	{
		PlayerData dead = e.data as PlayerData;
		if (dead != null && DataPool.IsHero(dead.roleid))
		{
			Hide();
			return;
		}
		Render();
	}

	void OnChanged(GameEvent e)
	{
		Render();
	}

	/// <summary>A kill's scores come after its death: the lines follow each player's score.</summary>
	void OnScoreChanged(int roleid, int score)
	{
		Render();
	}

	private void Render()
	{
		foreach (SideRecord side in sides)
		{
			side.Render(loader);
		}
	}
}
