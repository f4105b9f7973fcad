/*
 * Drives the loading screen between scenes. Start shows the next loading image in rotation, pauses
 * ThreadSyncher, releases the UI managers and starts the coroutine for GlobalLevel.SyncLevel. Each
 * coroutine raises maxLoadingProgress stage by stage while Update moves the slider toward it.
 * OnDestroy undoes the pause and frees assets.
 */
using System;
using System.Collections;
using UnityEngine;
using Commons;
using com.syvanex.data;

public class GameLoading : MonoBehaviour
{
	public UITexture texture;
	public Texture2D[] images;
	public UISlider slider;
	public UILabel tips;

	private static int curImageIdx = 0;
	protected float maxLoadingProgress = 0.0f;
	public readonly int[] audioids = new int[] {
		62, 63, 64,
	};

	protected float defaultSpeed = 0.1f;

	public void Start()
	{
		// The stored index is shown, then advanced with wrap-around and saved. With 3 images and a
		// stored 2, image 2 appears and 0 is saved.
		curImageIdx = GameOptions.LoadingPicIndex;
		if (curImageIdx >= this.images.Length)
		{
			curImageIdx = 0;
		}
		this.texture.mainTexture = this.images[curImageIdx++];
		if (curImageIdx >= this.images.Length)
		{
			curImageIdx = 0;
		}
		GameOptions.LoadingPicIndex = curImageIdx;
		if (null != ThirdPartyDelegate.Instance)
		{
			ThirdPartyDelegate.Instance.OnLeaveMainUI();
		}
		// Stays paused until OnDestroy clears it.
		ThreadSyncher.Pause = true;
		this.slider.sliderValue = 0;
		ModalMgr.Release();
		DialogMgr.Release();
		WindowMgr.Release();

		string syncLevel = GlobalLevel.SyncLevel;
		if (syncLevel.Equals("MainUI"))
		{
			base.StartCoroutine(this.LoadMainUI());
		}
		else
		{
			base.StartCoroutine(this.LoadLevel(syncLevel));
		}
		GameObject fontObject = AssetLoader.getResource<GameObject>("MYH");
		UIFont fontCom = fontObject.GetComponent<UIFont>();
		fontCom.dynamicFont.characterInfo = null;
		IDK.checkHacks();

		DeadAnimation.Warmup();
		AGun.Warmup();
		ABullet.Warmup();
	}
	
	public void Update()
	{
		if (this.slider.sliderValue >= this.maxLoadingProgress)
		{
			return;
		}
		// The slider creeps toward the current stage cap. With a 0.02 fixed step, each frame adds
		// 0.002.
		this.slider.sliderValue += Time.fixedDeltaTime * this.defaultSpeed;
	}
	
	public IEnumerator LoadLevel(string level)
	{
		GlobalConfigs.LeaveMainUI();
		this.tips.text = GameData.instance.GetTip();
		yield return 0;

		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
		AudioTools.PlayAudio(audioids[UnityEngine.Random.Range(0, audioids.Length)], false);
		AssetLoader loader = base.gameObject.AddComponent<AssetLoader>();
		// Each stage first snaps the slider to the previous cap, then raises the cap: 0.5 for the
		// preload and 0.8 for the role loads.
		this.slider.sliderValue = this.maxLoadingProgress;
		this.maxLoadingProgress = 0.5f;
		yield return base.StartCoroutine(loader.PreLoad("fightPreload"));
		loader.KeepResource("fightPreload");
		this.slider.sliderValue = this.maxLoadingProgress;
		this.maxLoadingProgress = 0.8f;
		Role role = CsRoleMgr.instance.roles[101];
		yield return base.StartCoroutine(loader.LoadRole(false, role));

		Role role2 = CsRoleMgr.instance.roles[201];
		yield return base.StartCoroutine(loader.LoadRole(false, role2));

		// Both roles are loaded before either one is kept.
		loader.KeepRole(false, role);
		loader.KeepRole(false, role2);
		this.slider.sliderValue = this.maxLoadingProgress;
		LevelLoader.Instance.LoadLevel(GlobalLevel.SyncLevel);
		float lastTipUpdateTime = Time.time;
		this.maxLoadingProgress = 1f;
		// maxLoadingProgress stays at 1, so this loop keeps refreshing the bar and the tip until
		// that field changes or the component is destroyed.
		while (this.maxLoadingProgress <= 1f)
		{
			yield return 0;
			// Maps scene loading onto the last fifth of the bar: a loader progress of 0.5 shows as
			// 0.9.
			float progress = LevelLoader.Instance.progress * 0.2f + 0.8f;
			if (this.slider.sliderValue < progress)
			{
				this.slider.sliderValue = progress;
			}
			// Shows a new tip every five seconds.
			if ((Time.time - lastTipUpdateTime) > 5f)
			{
				lastTipUpdateTime = Time.time;
				this.tips.text = GameData.instance.GetTip();
			}
		}
		yield break;
	}
	
	public IEnumerator LoadMainUI()
	{
		GlobalConfigs.EnterMainUI();
		this.tips.text = GameData.instance.GetTip();
		yield return 0;
		
		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
		AssetLoader loader = base.gameObject.AddComponent<AssetLoader>();

		yield return base.StartCoroutine(loader.PreLoad("Advertise"));
		loader.KeepResource("Advertise");
		
		LevelLoader.Instance.LoadLevel("MainUI");
		float lastTipUpdateTime = Time.time;
		this.maxLoadingProgress = 1f;
		// Ends when the slider reaches 1, whether Update or the loader progress below moves it
		// there.
		while (this.slider.sliderValue < 1f)
		{
			yield return 0;
			
			float progress = LevelLoader.Instance.progress;
			if (this.slider.sliderValue < progress)
			{
				this.slider.sliderValue = progress;
			}

			if ((Time.time - lastTipUpdateTime) > 5f)
			{
				lastTipUpdateTime = Time.time;
				this.tips.text = GameData.instance.GetTip();
			}
		}
		yield break;
	}
	
	public void OnDestroy()
	{
		// Releases the pause set in Start.
		ThreadSyncher.Pause = false;
		//清空所有之前创建的UIDrawcall,以及激活的UI,以此来保证game loading UI的正确unload
		UIDrawCall.Clear();
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
