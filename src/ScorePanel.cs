/*
 * Scoreboard panel that, each time it is enabled, picks the team or single layout and the PvE or
 * standard score list, then renders the chosen ScorePersonMgr with its own AssetLoader. Player
 * death and birth events trigger a fresh render while the panel is visible. The quit button stays
 * disabled during each render and for half a second after it.
 */
using System.Collections;
using UnityEngine;
using client;

public class ScorePanel : MonoBehaviour {
	
	public GameObject standardPanel;
	public GameObject personalPanel;

	public UILabel standardTitle;
	public UILabel personalTitle;
	public UIButton quitButton;
	public UIButton vote;
	public UIImageButton voice;

	public GameObject infoBar;
	public GameObject pveinfoBar;

	public ScorePersonMgr scorePersonMgr;
	public ScorePersonMgr scorePVEMgr;

	private AssetLoader loader;
	private GameObject curBar;
	private ScorePersonMgr curScoreMgr;

	public void Awake() {
		EventManager.AddListener(BattleEvent.Player_Dead, OnPlayerDataChanged);
		EventManager.AddListener(BattleEvent.Player_Born, OnPlayerDataChanged);
        // This panel owns the loader and releases it on both disable and destroy, which frees what
        // the score rows loaded through it.
        loader = gameObject.AddComponent<AssetLoader>();

		UIEventListener.Get(vote.gameObject).onClick += OnVote;
		UIEventListener.Get(voice.gameObject).onClick += OnVoice;

		// Pressed means voice is off; OnVoice keeps the two inverted.
		voice.isPressed = !GameOptions.VoiceOn;
	}

	public void OnDestroy() {
		EventManager.RemoveListener(BattleEvent.Player_Dead, OnPlayerDataChanged);
		EventManager.RemoveListener(BattleEvent.Player_Born, OnPlayerDataChanged);
		loader.Release();
	}

	public void OnEnable() {
		bool single = Judger.IsSingle(DataPool.GameMode);
		standardPanel.SetActive(!single);
		personalPanel.SetActive(single);

		standardTitle.text = personalTitle.text = DataPool.ModeName;

		// Disabled again here because Render enables it only after its delay.
		quitButton.isEnabled = false;
		vote.gameObject.SetActive(DataPool.CanVoteKick);
		voice.gameObject.SetActive(Status.online && !DataPool.IsPvEMode);

		if (DataPool.IsPvEMode) {
			infoBar.SetActive(false);
			scorePersonMgr.gameObject.SetActive(false);
			pveinfoBar.SetActive(true);
			scorePVEMgr.gameObject.SetActive(true);
			curScoreMgr = scorePVEMgr;
		}
		else {
			infoBar.SetActive(true);
			scorePersonMgr.gameObject.SetActive(true);
			pveinfoBar.SetActive(false);
			scorePVEMgr.gameObject.SetActive(false);
			curScoreMgr = scorePersonMgr;
		}

        StartCoroutine(Render());
	}

	public void OnDisable() {
        quitButton.isEnabled = false;
        loader.Release();
	}

    IEnumerator Render() {
        // Waits one frame so the lists activated in OnEnable are live before they are filled.
        yield return 0;
        curScoreMgr.Render(loader);
        yield return new WaitForSeconds(0.5f);
        quitButton.isEnabled = true;
	}

	void OnPlayerDataChanged(GameEvent e) {
		// Listeners are added in Awake, so events also arrive while the panel is hidden. A render
		// is started only when visible, because Unity cannot start a coroutine on an inactive
		// object.
		if (enabled && gameObject.activeInHierarchy) {
			quitButton.isEnabled = false;
			StartCoroutine(Render());
		}
	}

	void OnVote(GameObject go) {
		if (curScoreMgr != null) {
			curScoreMgr.EnableVote();
		}
	}

	void OnVoice(GameObject go) {
		// Sets pressed to the old VoiceOn value before flipping it, so pressed ends up true
		// exactly when voice is now off.
		voice.isPressed = GameOptions.VoiceOn;
		GameOptions.VoiceOn = !GameOptions.VoiceOn;
	}
}
