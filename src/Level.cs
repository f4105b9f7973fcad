/*
 * Level is a per-scene MonoBehaviour singleton. In Awake it collects spawn, panel and island
 * transforms from the scene, and it then serves spawn-point choice, camera switching, music and
 * positioned audio, and the creation of effects, dropped guns, corpses and role models. Role
 * creation is queued in bornInfos and drained by one Born coroutine, which loads assets between
 * steps and rechecks disposed and the player's state after every wait. Effects use an ACache
 * prototype when one exists; otherwise LoadDynamicAssets loads a "dynamic/" bundle and the spawn
 * happens in its callback. The camera methods share mainCamera, tpsCamera, freeCamera and seeker,
 * activating one and deactivating some or all of the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;
using com.syvanex.data;
using com.syvanex.gclient;
using com.syvanex.fight;

/// <summary>
/// Expects an AssetLoader component on the same GameObject and a scene object named "Seeker"; both
/// are looked up in Awake.
/// </summary>
public class Level : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance and InstanceGo are null between scenes.
	/// </summary>
	private static Level instance;

	/// <summary>
	/// Found by name in Awake. PlayBGMusic, DisableSeeker and EnableSeeker call SetActive on it
	/// without a null check, so the scene is expected to contain it.
	/// </summary>
	private GameObject seeker;
	
	/// <summary>
	/// Filled lazily from Camera.main and then kept. This matters because Camera.main only finds
	/// active cameras, and this field still reaches the main camera after it has been deactivated.
	/// </summary>
	private Camera mainCamera;
	
	/// <summary>
	/// Starts true in biochem mode, so PlayBGMusic starts no background music there. It becomes
	/// true once music has been started.
	/// </summary>
	private bool bgMusicPlayed = false;

	public AssetLoader AssetLoader { get { return assetLoader; } }
	
	/// <summary>
	/// Created from the "TPSCamera" prototype on the first EnableTpsCamera(true), then reused.
	/// </summary>
	private ACamera tpsCamera;

	/// <summary>
	/// Created from the "FreeCamera" prototype on the first EnableFreeCamera(true), then reused.
	/// </summary>
	private AFreeCamera freeCamera;

	private AssetLoader assetLoader;

	private GameObject cacheGo;

	/// <summary>
	/// Present only in hide-and-seek mode; every use checks it for null.
	/// </summary>
	private SeekHideMusic seekHideMusic;
	
	public static Level Instance { get { return instance; } }
	
	public static GameObject InstanceGo {
		get { return null == instance ? null : instance.cacheGo; }
	}
	
	/// <summary>
	/// Filled from objects tagged "Respawn", in the order FindGameObjectsWithTag returns them.
	/// </summary>
	public Transform[] SpawnPoints { get; private set; }
	
	/// <summary>
	/// Filled from the children of SpawnPoints/police and SpawnPoints/terrist. Both stay null when
	/// the scene has no SpawnPoints object, yet the count properties and the spawn pickers read
	/// them.
	/// </summary>
	private Transform[] policePoints, terristPoints;
	
	public Transform[] PolicePoints { get { return policePoints; }}

	public Transform[] TerristPoints { get { return terristPoints; }}
	
	/// <summary>
	/// Sums the police and terrist arrays rather than SpawnPoints. For example, 8 police and 6
	/// terrist points give 14.
	/// </summary>
	public int SpawnPointCount { get { return PolicePoints.Length + TerristPoints.Length; } }
	
	public int PolicePointCount { get { return PolicePoints.Length; } }

	public int TerristPointCount { get { return TerristPoints.Length; } }
	
	/// <summary>
	/// This panel array and the four below are all left null when the scene has no PanelNear
	/// object.
	/// </summary>
	public Transform[] NearPoints { get; private set; }
	
	public Transform[] MiddlePoints { get;private set; }
	
	public Transform[] FarPoints { get; private set; }
	
	public Transform[] BoxInners { get; private set; }

	public Transform[] BoxOuters { get; private set; }

	/// <summary>
	/// Tagged "island" objects first, then "islandNoDir" ones. The field stays null if InitIslands
	/// fails.
	/// </summary>
	private Transform[] islands;

	private Transform[] Islands { get { return islands; } }
	
	/// <summary>
	/// Once set, Born ignores new requests and the Born coroutine clears its queue at its next
	/// check.
	/// </summary>
	[HideInInspector]
	public bool disposed = false;

	/// <summary>
	/// FIFO of pending births. While it is non-empty a Born coroutine is running, and that
	/// coroutine removes each entry only after handling it.
	/// </summary>
	private readonly LinkedList<BornInfo> bornInfos = new LinkedList<BornInfo>();

	/// <summary>
	/// Role data of camp-4 roles seen by Born. Being a set, each role is released once per release
	/// pass.
	/// </summary>
	private readonly HashSet<Role> pveResources = new HashSet<Role>();

	#region unity methods
	public void Awake() {
		// Assigned first so that later steps of Awake can already reach the singleton.
		instance = this;

		cacheGo = gameObject;
		
		assetLoader = GetComponent<AssetLoader>();
		
		seeker = GameObject.Find("Seeker");

		InitSpawnPoints();
		InitIslands();
		OperationAgent.Awake();

		// Biochem mode marks the music as already played, so PlayBGMusic never starts the map
		// track there.
		bgMusicPlayed = DataPool.IsBiochemMode;

		if (DataPool.IsHideSeek) {
			// Reuses an existing SeekHideMusic component instead of adding a second one.
			seekHideMusic = gameObject.GetComponent<SeekHideMusic>() ?? gameObject.AddComponent<SeekHideMusic>();
		}
	}

	/// <summary>
	/// Arrays are sized from the child counts and filled by index, so each array's order matches
	/// the hierarchy order under its parent.
	/// </summary>
	private void InitSpawnPoints() {
		var spawns = GameObject.FindGameObjectsWithTag("Respawn");
		SpawnPoints = new Transform[spawns.Length];
		var kk = 0;
		foreach (var item in spawns) {
			SpawnPoints[kk++] = item.transform;
		}

		// If SpawnPoints exists, it must have both "police" and "terrist" children.
		var spawndot = GameObject.Find("SpawnPoints");
		if (null != spawndot) {
			var police = spawndot.transform.Find("police");
			policePoints = new Transform[police.childCount];
			kk = 0;
			for(; kk < police.childCount; kk++) {
				policePoints[kk] = police.GetChild(kk);
			}
			
			var terrist = spawndot.transform.Find("terrist");
			terristPoints = new Transform[terrist.childCount];
			kk = 0;
			for (; kk < terrist.childCount; kk++) {
				terristPoints[kk] = terrist.GetChild(kk);
			}
		}
		
		// Without PanelNear the panel arrays stay null. If PanelNear exists, PanelMiddle,
		// PanelFar, PanelBox and PanelBoxOuter are looked up without null checks.
		var near = GameObject.Find("PanelNear");
		if (null == near) {
			return;
		}
		var nearPoints = near.transform;
		NearPoints = new Transform[nearPoints.childCount];
		kk = 0;
		for (; kk < nearPoints.childCount; kk++) {
			NearPoints[kk] = nearPoints.GetChild(kk);
		}
		
		var middlePoints = GameObject.Find("PanelMiddle").transform;
		MiddlePoints = new Transform[middlePoints.childCount];
		kk = 0;
		for (; kk < middlePoints.childCount; kk++) {
			MiddlePoints[kk] = middlePoints.GetChild(kk);
		}
		
		var farPoints = GameObject.Find("PanelFar").transform;
		FarPoints = new Transform[farPoints.childCount];
		kk = 0;
		for (; kk < farPoints.childCount; kk++) {
			FarPoints[kk] = farPoints.GetChild(kk);
		}
		
		var panelBox = GameObject.Find("PanelBox").transform;
		BoxInners = new Transform[panelBox.childCount];
		kk = 0;
		for (; kk < panelBox.childCount; kk++) {
			BoxInners[kk] = panelBox.GetChild(kk);
		}
		
		var panelBoxOuter = GameObject.Find("PanelBoxOuter").transform;
		BoxOuters = new Transform[panelBoxOuter.childCount];
		kk = 0;
		for (; kk < panelBoxOuter.childCount; kk++) {
			BoxOuters[kk] = panelBoxOuter.GetChild(kk);
		}
	}

	/// <summary>
	/// Side 1 draws from police points only, side 2 from terrist points only, and any other value
	/// from both. Points already occupied by a player are dropped first. For example, side 1 with 4
	/// police points, one of them occupied, picks among 3.
	/// </summary>
	public Transform RandomSpawnPoint(int side) {
		var rndSpawnArray = new List<Transform>();
		if (side != 2) {
			for (int i = 0; i < PolicePoints.Length; i++) {
				if (!IsOccupied(PolicePoints[i])) {
					rndSpawnArray.Add(PolicePoints[i]);
				}
			}
		}
		if (side != 1) {
			for (int i = 0; i < TerristPoints.Length; i++) {
				if (!IsOccupied(TerristPoints[i])) {
					rndSpawnArray.Add(TerristPoints[i]);
				}
			}
		}
		return Util.RandomTransform(rndSpawnArray);
	}

	/// <summary>
	/// Side 1 uses police points, side 2 terrist points, and any other side flips a coin between
	/// the two arrays. posid is clamped into range, so with 5 points posid 9 gives index 4 and -1
	/// gives index 0.
	/// </summary>
	public Transform GetSpawnPoint(int side, int posid) {
		Transform[] spawnpoints;
		switch(side) {
		case 1:
			spawnpoints = PolicePoints;
			break;
		case 2:
			spawnpoints = TerristPoints;
			break;
		default:
			spawnpoints = UnityEngine.Random.Range(0f, 1f) < 0.5f ? PolicePoints : TerristPoints;
			break;
		}

		return spawnpoints[Mathf.Clamp(posid, 0, spawnpoints.Length - 1)];
	}

	/// <summary>
	/// Returns true as soon as Util.Intersect matches the point against any player's position with
	/// 0.7f; with no players the point counts as free.
	/// </summary>
	private bool IsOccupied(Transform trans) {
		var allWarriors = ClientManager.AllPlayers;
		foreach (var item in allWarriors) {
			if (Util.Intersect(trans.position, item.trans.position, 0.7f)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// FindGameObjectsWithTag throws when a tag is not defined in the project. The catch logs the
	/// failure and leaves islands unassigned.
	/// </summary>
	private void InitIslands() {
		try {
			var islands1 = GameObject.FindGameObjectsWithTag("island");
			var islands2 = GameObject.FindGameObjectsWithTag("islandNoDir");
			
			islands = new Transform[islands1.Length + islands2.Length];
			var kk = 0;
			foreach (var item in islands1) {
				islands[kk++] = item.transform;
			}
			
			foreach (var item in islands2) {
				islands[kk++] = item.transform;
			}
		}
		catch(Exception) {
			Debug.Log("Islands don't exist..");
		}
	}

	/// <summary>
	/// Picks uniformly, and on a hit on except moves to the next index, wrapping to 0. With 4
	/// islands and except 3, a roll of 3 becomes 0, so the island after except is twice as likely.
	/// With a single island the result is still 0.
	/// </summary>
	public int RandomIsland(int except) {
		var islands = this.Islands;

		var i = UnityEngine.Random.Range(0, islands.Length);
		if (i == except) {
			i++;
			if (i >= islands.Length) {
				i = 0;
			}
		}
		return i;
	}

	public Transform GetIsland(int index) {
		var islands = this.Islands;

		// An out-of-range index falls back to island 0 instead of throwing.
		return 0 <= index && index < islands.Length ? islands[index] : islands[0];
	}

	/// <summary>
	/// The first police spawn point, taken through the clamp in GetSpawnPoint.
	/// </summary>
	public Vector3 HumanCenterPos { get { return GetSpawnPoint(1, 0).position; } }

	/// <summary>
	/// play the background music
	/// </summary>
	public void PlayBGMusic() {
		// The seeker view is always hidden first. Music is then tried in this priority: MixAudio,
		// then hide-and-seek music, then the map track on this object's AudioSource.
		if (seeker.activeInHierarchy) {
			seeker.SetActive(false);
		}

		if (!bgMusicPlayed) {
			if (MixAudio.Go()) {
				bgMusicPlayed = true;
			}
			else if (seekHideMusic != null) {
				seekHideMusic.Play();
                // Left false, so a later call plays the hide-and-seek music again.
                bgMusicPlayed = false;
			}
			else if (audio != null && !audio.isPlaying) {
				bgMusicPlayed = true;
				// While AGreenGuider.IsUndone, audio id 1111 is used instead of the map's bgAudio,
				// and only then is it looped.
				PlayMusic(AGreenGuider.IsUndone ? 1111 : DataPool.CurrentMap.bgAudio, AGreenGuider.IsUndone);
			}
		}
	}
	
	public void PlaySHMusic() {
		if (seekHideMusic != null) {
			seekHideMusic.Play();
			// Clearing the flag lets a later PlayBGMusic start music again.
			bgMusicPlayed = false;
		}
	}
	
	public void StopSHMusic() {
		if (seekHideMusic != null) {
			seekHideMusic.Stop();
		}
	}

	/// <summary>
	/// Does nothing when the audio id has no entry or its clip is missing.
	/// </summary>
	public void PlayMusic(int audioid, bool loop = false) {
		var bgAudio = AudioTools.FromAudio(audioid);
		if (null != bgAudio && null != bgAudio.clip) {
			AudioManager.PlayMusic(audio, bgAudio.clip, bgAudio.volume, loop);
		}
	}

	/// <summary>
	/// Switches back from the seeker view to the main camera, resets its local rotation and makes
	/// it the LOD reference camera.
	/// </summary>
	public void DisableSeeker() {
		seeker.SetActive(false);
		
		if (null == mainCamera) {
			mainCamera = Camera.main;
		}
		
		if (null != mainCamera) {
			mainCamera.gameObject.SetActive(true);

			mainCamera.transform.localRotation = Quaternion.identity;

			Lod.LodCamera = mainCamera;
		}
	}

	public void EnableSeeker() {
		// mainCamera is not looked up here, so if no earlier call cached it, the main camera stays
		// active alongside the seeker.
		seeker.SetActive(true);

		if (mainCamera != null) {
			mainCamera.gameObject.SetActive(false);
		}

		if (tpsCamera != null) {
			tpsCamera.gameObject.SetActive(false);
		}

		if (freeCamera != null) {
			freeCamera.gameObject.SetActive(false);
		}
	}

	public bool IsMainCameraOn {
		// Uses activeSelf, so a camera whose parent is inactive can still count as on.
		get { return null != mainCamera  && mainCamera.gameObject.activeSelf; }
	}

	/// <summary>
	/// Turns off the seeker, main and free views but leaves the third-person camera as it is.
	/// </summary>
	public void DisableCamera() {
		if (null == mainCamera) {
			mainCamera = Camera.main;
		}
		
		if (seeker != null) {
			seeker.SetActive(false);
		}

		if (null != mainCamera) {
			mainCamera.gameObject.SetActive(false);
		}

		if (null != freeCamera) {
			freeCamera.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Uses only the cached mainCamera; if nothing has cached it yet, only the tps and free cameras
	/// are switched off.
	/// </summary>
	public void EnableMainCamera() {
		if (null != tpsCamera && tpsCamera.gameObject.activeSelf) {
			tpsCamera.gameObject.SetActive(false);
		}

		if (null != freeCamera && freeCamera.gameObject.activeSelf) {
			freeCamera.gameObject.SetActive(false);
		}
		
		if (null != mainCamera) {
			mainCamera.gameObject.SetActive(true);

			if (seeker != null) {
				seeker.SetActive(false);
			}
		}
	}

	/// <summary>
	/// An existing camera is retargeted and toggled; a missing one is created only when enabling.
	/// Disabling without a camera still runs FixMainCamera, which reactivates the main camera.
	/// </summary>
	public void EnableTpsCamera(bool enable, Transform target = null) {

		if (null != tpsCamera) {
			tpsCamera.target = target;

			tpsCamera.gameObject.SetActive(enable);
		}
		else if (enable) {
			var prefab = ACache.GetPrototype("TPSCamera");
			tpsCamera = Spawner.Create(prefab).GetComponent<ACamera>();
			tpsCamera.target = target;
			tpsCamera.name = "TPSCamera";
		}

		if (enable) {
			var trans = tpsCamera.transform;
			// Parented to the target at ConstOffset and aimed at it, so the camera follows the
			// target's transform.
			trans.parent = target;
			trans.localRotation = Quaternion.identity;
			trans.localPosition = tpsCamera.offset = tpsCamera.ConstOffset;
			trans.LookAt(target);

			if (seeker != null) {
				seeker.SetActive(false);
			}

			if (freeCamera != null) {
				freeCamera.gameObject.SetActive(false);
			}
		}
		
		// Hands the tps camera to UIFollowTarget while it is on and clears it when it is off.
		FixMainCamera(enable, enable ? tpsCamera.camera : null);
	}

	/// <summary>
	/// When enabling, the free camera takes its starting pose from whichever view is active,
	/// checked in the order main, tps, seeker. That view is switched off before Invalidate is
	/// called.
	/// </summary>
	public void EnableFreeCamera(bool enable) {
		if (null != freeCamera) {
			freeCamera.gameObject.SetActive(enable);
		}
		else if (enable) {
			var prefab = ACache.GetPrototype("FreeCamera");
			freeCamera = Spawner.Create(prefab).GetComponent<AFreeCamera>();
			freeCamera.name = "FreeCamera";
		}

		if (enable) {
			var trans = freeCamera.transform;
			if (mainCamera != null && mainCamera.gameObject.activeSelf) {
				mainCamera.gameObject.SetActive(false);
				trans.position = mainCamera.transform.position;
				trans.rotation = mainCamera.transform.rotation;
			}
			else if (tpsCamera != null && tpsCamera.gameObject.activeSelf) {
				tpsCamera.gameObject.SetActive(false);
				trans.position = tpsCamera.transform.position;
				trans.rotation = tpsCamera.transform.rotation;
			}
			else if (seeker != null && seeker.activeSelf) {
				seeker.SetActive(false);
				trans.position = seeker.transform.position;
				trans.rotation = seeker.transform.rotation;
			}
			
			freeCamera.Invalidate();
		}
		
		FixMainCamera(enable, enable ? freeCamera.camera : null);
	}

	/// <summary>
	/// Keeps the main camera active exactly when no extra camera is enabled, and resets its
	/// rotation when it comes back.
	/// </summary>
	private void FixMainCamera(bool enable, Camera extra) {
		if (null == mainCamera) {
			mainCamera = Camera.main;
		}
		
		if (null != mainCamera) {
			mainCamera.gameObject.SetActive(!enable);
			if (!enable) {
				mainCamera.transform.localRotation = Quaternion.identity;
			}
		}
		
		UIFollowTarget.ExtraCamera = extra;
	}
	
	/// <summary>
	/// Acts only on false. It disables the AudioListener on every enabled camera other than
	/// Camera.main, which leaves one listener among them; true does nothing.
	/// </summary>
	private void EnableAudioListener(bool enable) {
		if (!enable) {
			var cameras = FindObjectsOfType<Camera>();
			foreach (var item in cameras) {
				if (item.enabled && item != Camera.main) {
					var audioListener = item.GetComponent<AudioListener>();
					if (null != audioListener) {
						audioListener.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// StopAllCoroutines also ends a running Born queue, tick sending and any delayed audio or
	/// spawns. DisconnectManager.Detach pairs with Attach in OnLevelWasLoaded.
	/// </summary>
	public void OnDestroy() {
		instance = null;
		mainCamera = null;
		UIFollowTarget.ExtraCamera = null;
		DisconnectManager.Detach();
		
		StopAllCoroutines();
	}

	/// <summary>
	/// Unity message sent after a scene loads. The prototype cache is loaded before the
	/// LoadLevelSuccess event is dispatched with the scene name.
	/// </summary>
	public void OnLevelWasLoaded(int level) {
		ACache.Load();

		EventManager.Dispatch(Events.LoadLevelSuccess, UnityEngine.Application.loadedLevelName);
		
		AudioEffects.PreLoad();
		
		DisconnectManager.Attach();
	}
	#endregion
	
	#region play audio(s)
	/// <summary>
	/// A clip without delay plays at once. Otherwise the wait is delay times acc; for example,
	/// delay 0.5 with acc 2 waits 1 second.
	/// </summary>
	public void PlayAudio(AudioArg audioArg, Vector3 position, float acc = 1, bool d3 = true) {
		if (null != audioArg && null != audioArg.clip) {
			if (audioArg.delay <= 0) {
				AudioManager.PlayAudio(audioArg.clip, position, audioArg.volume, d3);
			}
			else {
				StartCoroutine(StartAudio(position, audioArg, acc, d3));
			}
		}
	}

	private IEnumerator StartAudio(Vector3 pos, AudioArg arg, float acc, bool d3) {
		if (arg.delay > 0) {
            yield return new WaitForSeconds(arg.delay * acc);
		}
		AudioManager.PlayAudio(arg.clip, pos, arg.volume, d3);
	}
	
	public void PlayAudio(int audioid, float delay) {
		StartCoroutine(DelayAudio(audioid, delay));
	}

	/// <summary>
	/// Captures Status.Rounding before waiting and plays only if it is unchanged afterwards, so a
	/// sound queued in one round is dropped once the round changes.
	/// </summary>
	private IEnumerator DelayAudio(int audioid, float delay) {
		var round = Status.Rounding;
		
		yield return new WaitForSeconds(delay);
		if (round == Status.Rounding) {
			AudioTools.PlayAudio(audioid, true);
		}
	}
	#endregion

	#region add effect(s)
	public void GunDrop(int roleid, int dropid, int gunid, Vector3 pos, int timeout) {
		var dropGun = GameData.instance.getItem(gunid);
		if (null != dropGun) {
			// Any negative roleid is normalised to -1; for example, -7 becomes -1.
			var info = DropInfo.FromGun(dropid, gunid, roleid < 0 ? -1 : roleid, timeout);
			StartCoroutine(GunDrop(dropGun, info, pos));
		}
	}
	
	/// <summary>
	/// Waits for the gun prefab and texture to load. It gives up silently if the TPS prefab is
	/// still missing, and registers the spawned clone with ItemLogger under its drop id.
	/// </summary>
	private IEnumerator GunDrop(Item gunItem, DropInfo info, Vector3 position) {
		yield return StartCoroutine(assetLoader.LoadGunPrefab(gunItem.resource, gunItem.tex));

		var prototype = global::AssetLoader.GetTpsGunPrefab(gunItem.resource);
		if (null == prototype) {
			yield break;
		}
		var clone = Spawner.Create(prototype);
		
		var matHolder = global::AssetLoader.GetTpsMaterialHolder(gunItem.resource, gunItem.tex);
		if (null != matHolder) {
			matHolder.Apply(clone.gameObject);
		}
		
		clone.transform.localPosition = position;
		
		var picker = clone.GetComponent<AItemPicker>();
		if (null != picker) {
			picker.enabled = true;
			picker.SetParams(info);
		}
		
		ItemLogger.Add(info.dropid, clone);
	}
	
	public void Born(int roleid, bool fps, PlayerData data, bool online) {
		if (disposed) {
			return;
		}

		// A new coroutine starts only when the queue was empty; otherwise the running Born
		// coroutine picks this entry up in order.
		var bornInfo = new BornInfo{fps = fps, roleid = roleid, data = data, online = online};
		var isEmpty = bornInfos.Count == 0;

		bornInfos.AddLast(bornInfo);

		if (isEmpty) {
			StartCoroutine(Born());
		}
	}

	public void ReleasePveResources() {
		foreach (var pveRes in pveResources) {
			AssetLoader.Release(pveRes);
		}
	}

	public void ReleasePveResources(int round) {
		StartCoroutine(DelayReleasePve(round));
	}
	
	/// <summary>
	/// Waits 3 seconds, then releases only if round is at least Status.PVE_Round. With PVE_Round 2,
	/// round 2 releases and round 1 does not.
	/// </summary>
	private IEnumerator DelayReleasePve(int round) {
		yield return new WaitForSeconds(3);
		
		if (round >= Status.PVE_Round) {
			foreach (var pveRes in pveResources) {
				AssetLoader.Release(pveRes);
			}
		}
	}

	/// <summary>
	/// Handles the queue head, removing it only when done. Entries whose actor id has no role data
	/// are spawned as items or props; the rest are spawned as role models. deadPrefabCounts tallies
	/// the corpse prefab of each spawned role for pool reservation at the end.
	/// </summary>
	private IEnumerator Born() {
		var deadPrefabCounts = new Dictionary<UnityEngine.Object, int>();

		while (bornInfos.Count > 0) {
            var bornInfo = bornInfos.First.Value;

			var rd = CsRoleMgr.instance.GetRoleById(bornInfo.data.actorid);
			if (null == rd) {	//npc
                var propid = bornInfo.data.propid;

				// Default model for first-person entries without role data. Third-person entries
				// swap in their SeekProp resource and are skipped when no SeekProp exists.
				var path = "model/fpsrole/m01";

				SeekProp seekprop = null;
				if (!bornInfo.fps) {
					seekprop = GameData.instance.GetSeekProp(bornInfo.data.propid);
					if (null == seekprop) {
						bornInfos.RemoveFirst();
                        continue;
					}
					path = string.Format("model/Finding_Item/{0}", seekprop.res);
				}

				// After each asset wait the coroutine checks disposed, then drops the entry if the
				// player is no longer alive or its propid changed while loading.
				yield return AssetLoader.Load(path);
				if (disposed) {
					bornInfos.Clear();
					yield break;
				}

                if (!DataPool.IsAlive(bornInfo.data.roleid) || propid != bornInfo.data.propid) {
					bornInfos.RemoveFirst();
                    continue;
				}

				var resObj = global::AssetLoader.getResource<GameObject>(path);
				var gameObj = Spawner.Create(resObj, true);
				
				var seeker = ClientManager.OnItemCreated(gameObj, bornInfo.fps, bornInfo.data, bornInfo.online);
				// Observers see no friend marks. Otherwise only third-person props on the
				// hide-and-seek hero's side get one.
				if (DataPool.IsObserver) {
					seeker.RemoveFriendMark();
				}
				else if (!bornInfo.fps && Util.IsSimilar(HideSeek.HeroSide, bornInfo.data.side)) {
					seeker.AttachFriendMark();
				}
				else {
					seeker.RemoveFriendMark();
				}
			}
			else {	//player
				if (rd.camp == 4) {
					// Recorded before loading, so the role is released by ReleasePveResources even
					// if this entry is skipped below.
					pveResources.Add(rd);
				}

				yield return StartCoroutine(AssetLoader.LoadRole(bornInfo.fps, rd));
				
				var roleGameObj = global::AssetLoader.getRoleResource(rd, bornInfo.fps);
				var deadName = CsRoleMgr.DeadSource(rd);
				yield return AssetLoader.Load(deadName);
				var deadprefab = ACache.GetPrototype(deadName);
				if (null != deadprefab) {
					int count;
					if (deadPrefabCounts.TryGetValue(deadprefab, out count)) {
						deadPrefabCounts[deadprefab] = ++count;
					}
					else {
						deadPrefabCounts.Add(deadprefab, 1);
					}
				}
				else {
					Debug.Log("cann't find dead obj: " + deadName);
				}
				
				if (disposed) {
					bornInfos.Clear();
					yield break;
				}

				// Skips the entry when the player died or switched actor while the role and corpse
				// assets were loading.
				if (!DataPool.IsAlive(bornInfo.data.roleid) || rd.id != bornInfo.data.actorid) {
					bornInfos.RemoveFirst();
					continue;
				}

				// Any existing player with this roleid is removed first, so a rebirth replaces the
				// old model instead of duplicating it.
				var existing = ClientManager.GetPlayer(bornInfo.data.roleid);
				if (null != existing) {
					ClientManager.Remove(bornInfo.data.roleid);
				}
				
				var roleObj = Spawner.Create(roleGameObj, true);
				var resWarrior = roleObj.GetComponent<Warrior>();
				ClientManager.OnRoleCreated(roleObj, resWarrior, bornInfo.fps, bornInfo.data, bornInfo.online);
				
				if (!bornInfo.fps) {
					resWarrior.Speed = Vector3.zero;

					if (DataPool.IsBiochemMode) {
						// In biochem mode only matrix zombies get the matrix mark, only non-matrix
						// roles on the hero's side get the friend mark, and hunters get the hunter
						// effect.
						var isMatrix = bornInfo.data.IsMatrix;
						if (isMatrix && bornInfo.data.IsZombie) {
							resWarrior.AttachMatrixMark();
						}
						else {
							resWarrior.RemoveMatrixMark();
						}

						if (!isMatrix && Util.IsSimilar(DataPool.HeroSide, bornInfo.data.side)) {
							resWarrior.AttachFriendMark();
						}
						else {
							resWarrior.RemoveFriendMark();
						}

						if (bornInfo.data.IsHunter) {
							AddHunterEffect(resWarrior.arsenal.BoneSpine2);
						}
						else {
							RemoveHunterEffect(resWarrior.arsenal.BoneSpine2);
						}
					}
					else {
						var mon = GameData.instance.GetChallengeMonster(bornInfo.data.monsterid);
						if (null != mon) {
                            // Scales below 0.2 are raised to 0.2, and the value is written back
                            // into the monster data. For example, 0.1 becomes 0.2.
                            if (mon.actor_scale < 0.2f) {
                                mon.actor_scale = 0.2f;
                            }
							resWarrior.trans.localScale = mon.actor_scale * Vector3.one;
						}
						
						// Hero side comes from the offline user side by default. Hide mode uses
						// HideSeek.HeroSide, solo mode uses 4, and online play uses 1 in PvE or
						// the room's side for this user, with 4 when the user is not in the room.
						var heroSide = OfflineData.UserSide;
                        var gameMode = DataPool.GameMode;
                        if (Judger.IsHide(gameMode)) {
							heroSide = HideSeek.HeroSide;
						}
						else if (Judger.IsAlone(gameMode)) {
							heroSide = 4;
						}
						else if (Status.online) {
							var currentRoom = CurrentRoom.instance;
							var roleinfo = currentRoom.getUserInfo(UserManager.GetUserId());

							if (null != roleinfo) {
                                heroSide = Judger.IsPvE(gameMode)
									         ? 1
									         : roleinfo.playerInfo.side;
							}
							else {
								heroSide = 4;
							}
						}

						// Only roles on the hero's side get the friend mark, plus the C4 mark when
						// they hold the bomb. Other roles lose all three marks.
						if (Util.IsSimilar(heroSide, bornInfo.data.side)) {
							resWarrior.AttachFriendMark();
							if (bornInfo.data.roleid == Status.BombPicker) {
								resWarrior.AttachC4Mark();
							}
							else {
								resWarrior.RemoveC4Mark();
							}
						}
						else {
							resWarrior.RemoveFriendMark();
							resWarrior.RemoveC4Mark();
							resWarrior.RemoveMatrixMark();
						}
					}
					AddCharBorn(roleObj.transform, bornInfo.data);
				}
				else {
					// First-person roles get no spawn effect; the listeners on the other enabled
					// cameras are turned off instead.
					EnableAudioListener(false);
				}
			}

			// Removing only after processing keeps the queue non-empty while work is in progress,
			// so Born(...) does not start a second coroutine.
			bornInfos.RemoveFirst();
		}
		
		if (!disposed) {
			foreach (var prefabCount in deadPrefabCounts) {
				// Reserves at most 3 pooled copies per corpse prefab. For example, 5 roles sharing
				// one prefab reserve 3, and 2 roles reserve 2.
				Spawner.Reserve(prefabCount.Key, prefabCount.Value > 3 ? 3 : prefabCount.Value, true);
			}
		}
	}
	
	/// <summary>
	/// Unknown actors get no corpse. A cached corpse prefab is spawned at once; otherwise it is
	/// loaded first.
	/// </summary>
	public void PlayDeadAnimation(PlayerData data, Vector3 pos, Quaternion quat, bool front, int killtype) {
		var rd = CsRoleMgr.instance.GetRoleById(data.actorid);
		if (null != rd) {
			var deadName = CsRoleMgr.DeadSource(rd);
			var deadprefab = ACache.GetPrototype(deadName);
			if (null != deadprefab) {
				LieDown(data.roleid, deadprefab, pos, quat, front, killtype);
			}
			else {
				StartCoroutine(DeadAnimation(data.roleid, deadName, pos, quat, front, killtype));
			}
		}
	}

	private void LieDown(int roleid, GameObject deadprefab, Vector3 pos, Quaternion quat, bool front, int killtype) {
		var lieObj = Spawner.Create(deadprefab, true);
		var deadTrans = lieObj.transform;
		deadTrans.position = pos;
		deadTrans.rotation = quat;
		lieObj.SetActive(true);

		var lie = lieObj.GetComponent<LieDown>();
		if (null != lie) {
			// front passes 0 to LieDown.Play, anything else passes 1.
			lie.Play(roleid, front ? 0 : 1, killtype, pos);
		}
	}

	private IEnumerator DeadAnimation(int roleid, string source, Vector3 pos, Quaternion quat, bool front, int killtype) {
		yield return assetLoader.Load(source);

		var deadprefab = ACache.GetPrototype(source);
		if (null != deadprefab) {
			LieDown(roleid, deadprefab, pos, quat, front, killtype);
		}
	}

	public void AddHitEffect(int hitEfx, Vector3 position, Vector3 dir) {
		var prefabName = string.Empty;
		// Codes 0, 1 and 3 to 6 map to effects; code 2 and any other value leave the name empty,
		// so nothing is spawned.
		switch(hitEfx) {
		case 1:
			prefabName = "BloodSplatEffect";
			break;
		case 0:
			prefabName = "BloodSplatEffect_Small";
			break;
		case 3:
			prefabName = "TPS_hithead";
			break;
		case 4:
			prefabName = "P_HitMetal";
			break;
		case 5:
			prefabName = "P_HitMetal_Big";
			break;
		case 6:
			prefabName = "P_WormBlood";
			break;
		}
		if (!string.IsNullOrEmpty(prefabName)) {
			var effectPrefab = ACache.GetPrototype(prefabName);
			if (null == effectPrefab) {
				LoadDynamicAssets(prefabName, item => {
					var asynPrefab = item.getResource<GameObject>();

					// The first dynamic load also reserves pooled copies, so later hits can be
					// spawned from the pool.
					Spawner.Reserve(asynPrefab, 5, false, 5);

					var blood = Spawner.Create(asynPrefab);
					var bloodTran = blood.transform;
					bloodTran.position = position;
					// A zero dir falls back to identity, because LookRotation needs a non-zero
					// direction.
					bloodTran.rotation = dir.Equals(Vector3.zero)
						                 ? Quaternion.identity
						                 : Quaternion.LookRotation(dir);

					var emit = blood.GetComponent<ParticleEmitController>();
					if (null != emit) {
						emit.Emit();
					}
				});
			}
			else {
				var blood = Spawner.Create(effectPrefab);
				var bloodTran = blood.transform;
				bloodTran.position = position;
				bloodTran.rotation = dir.Equals(Vector3.zero)
					? Quaternion.identity
					: Quaternion.LookRotation(dir);
				
				var emit = blood.GetComponent<ParticleEmitController>();
				if (null != emit) {
					emit.Emit();
				}
			}
		}
	}

	/// <summary>
	/// Needs Camera.main and a cached AmmoShell prototype. The shell starts posY above trans and
	/// posZ along the camera's forward axis; for example, posY 0.1 and posZ 0.2 offset it 0.1 up
	/// and 0.2 forward.
	/// </summary>
	public void AddAmmoShell(Transform trans, bool visible = true, float posY = 0, float posZ = 0) {
		var mainCamera = Camera.main;
		if (null != mainCamera && null != trans) {
			var prefab = ACache.GetPrototype("AmmoShell");
			if (null == prefab) {
				return;
			}
			var camTrans = mainCamera.transform;
			var pos = trans.position;
			
			var shell = Spawner.Create(prefab);
			var shellscript = shell.GetComponent<AAmmoShell>();
			var shellTrans = shellscript.transform;
			shellTrans.position = pos + posY * Vector3.up + posZ * camTrans.forward;
			shellTrans.rotation = camTrans.rotation;
			
			var dir = trans.right;
			shellscript.Trigger(dir);

			// An invisible shell is still triggered and only then deactivated.
			if (!visible) {
				shell.SetActive(false);
			}
		}
	}

	public void AddCharBorn(Transform trans, PlayerData info) {
		// Dark mode shows no spawn effect.
		if (DataPool.IsDarkMode) {
			return;
		}
		
		if (info.IsZombie) {
			// Zombies load their effect dynamically, using the resurrection variant when joined is
			// set. Humans use the cached CharBorn1, which Spawn skips if it is null.
			LoadDynamicAssets(info.joined ? "Zombie_Resurrection" : "Zombie_Born", item => {
				var effectPrefab = item.getResource<GameObject>();
				Spawn(trans, effectPrefab);
			});
		}
		else {
			var humanEffectPrefab = ACache.GetPrototype("CharBorn1");
			Spawn(trans, humanEffectPrefab);
		}
	}

	public void AddLvlUpEffect(Transform trans, PlayerData info) {
		LoadDynamicAssets(info.IsZombie ? "Zombie_Upgrade" : "Human_Upgrade", item => {
			var effectPrefab = item.getResource<GameObject>();
			Spawn(trans, effectPrefab);
		});
	}

	/// <summary>
	/// The start time is fixed now, so loading time counts against the delay. With delay 2 and a
	/// 0.5-second load, the effect appears 1.5 seconds after loading; a load longer than 2 seconds
	/// spawns it at once.
	/// </summary>
	public void AddCacheEffect(Vector3 position, Vector3 eulerAngles, string effectName, float delay = 0) {
		LoadDynamicAssets(effectName, item => {
			Spawn(position, eulerAngles, item.getResource<GameObject>(), UnityEngine.Time.time + delay);
		});
	}

	/// <summary>
	/// Attaches the clone to parent with an identity local pose and unit scale, so the effect
	/// follows parent.
	/// </summary>
	internal void Spawn(Transform parent, GameObject prototype) {
		if (null != prototype) {
			var clone = Spawner.Create(prototype);
			var cloneTrans = clone.transform;
			cloneTrans.parent = parent;
			cloneTrans.localPosition = Vector3.zero;
			cloneTrans.localRotation = Quaternion.identity;
			cloneTrans.localScale = Vector3.one;
		}
	}
	
	public void Spawn(Vector3 position, GameObject prototype) {
		if (null != prototype) {
			var clone = Spawner.Create(prototype);
			var trans = clone.transform;
			trans.localPosition = position;
		}
	}

	/// <summary>
	/// starttime is an absolute Time.time value; a time that has already passed spawns immediately.
	/// </summary>
	public void Spawn(Vector3 position, Vector3 eulerAngles, GameObject prototype, float starttime) {
		if (null != prototype) {
			var delay = starttime - UnityEngine.Time.time;
			if (delay > 0) {
				StartCoroutine(DelaySpawn(position, eulerAngles, prototype, delay));
			}
			else {
				var clone = Spawner.Create(prototype);
				var trans = clone.transform;
				trans.localPosition = position;
				trans.localEulerAngles = eulerAngles;
			}
		}
	}
	
	private IEnumerator DelaySpawn(Vector3 position, Vector3 eulerAngles, GameObject prototype, float delay = 0) {
		yield return new WaitForSeconds(delay);

		var bornObj = Spawner.Create(prototype);
		var bornTrans = bornObj.transform;
		bornTrans.localPosition = position;
		bornTrans.localEulerAngles = eulerAngles;
	}

	public void AddBlindEffect(float duration, float intensity) {
		// The blind starts 0.125 seconds after the call.
		StartCoroutine(BlindEffect(duration, intensity, 0.125f));
	}

	private IEnumerator BlindEffect(float duration, float intensity, float delay) {
		yield return new WaitForSeconds(delay);

		BattlePanel.Instance.Blind(duration, intensity);
	}

	/// <summary>
	/// The explosion effect uses plain Instantiate rather than Spawner. The blast sound (audio 101,
	/// played non-3D) plays even when blastid is unknown.
	/// </summary>
	public void AddExplosion(int blastid, Vector3 position) {
		var grenade = GameData.instance.GetGrenade(blastid);
		if (null != grenade) {
			var effectName = EffectConfigs.Instance.GetFightEffect(grenade.blastEffect);
			var effectPrefab = ACache.GetPrototype(effectName);

			if (null != effectPrefab) {
				Instantiate(effectPrefab, position, Quaternion.identity);
			}
		}

		var bomb = AudioTools.FromAudio(101);
		if (null != bomb) {
			PlayAudio(bomb, position, 1, false);
		}
	}

	public void AddHunterEffect(Transform trans) {
		// A duration of int.MaxValue keeps the effect until RemoveHunterEffect removes it.
		AddSkillEffect(trans, "Zombie_Hero", int.MaxValue, true);
	}

	public static void RemoveHunterEffect(Transform trans) {
		RemoveCacheObj(trans, "Zombie_Hero");
	}

	public void AddShield(Transform obj) {
		if (DataPool.IsDarkMode) {
			return;
		}
		
		// Not forced, so an existing shield is kept; it sits 0.8 units above the object.
		var holyShield = AddCacheObj(obj, "HolyShield", false);
		if (null != holyShield) {
			holyShield.localPosition = Vector3.up * 0.8f;
			holyShield.localRotation = Quaternion.identity;
		}
	}
	
	public void RemoveShield(Transform obj) {
		RemoveCacheObj(obj.transform, "HolyShield");
	}

	/// <summary>
	/// With force, an existing child effect of the same name is replaced. The DelayDestroyer is
	/// reused or added, and its delay is reset to duration.
	/// </summary>
	public void AddSkillEffect(Transform objTrans, string effectName, float duration, bool force = true) {
		if (string.IsNullOrEmpty(effectName)) {
			return;
		}
		
		var effectTrans = AddCacheObj(objTrans, effectName, force);
		if (null != effectTrans) {
			effectTrans.localPosition = Vector3.zero;
			effectTrans.localScale = Vector3.one;
			effectTrans.localRotation = Quaternion.identity;
			
			var destroyer = effectTrans.GetComponent<DelayDestroyer>();
			if (null == destroyer) {
				destroyer = effectTrans.gameObject.AddComponent<DelayDestroyer>();
			}
			destroyer.SetDelay(duration);
		}
	}

	public static void RemoveSkillEffect(Transform objTrans, string effectName) {
		if (!string.IsNullOrEmpty(effectName)) {
			RemoveCacheObj(objTrans, effectName);
		}
	}

	/// <summary>
	/// Effects are children named objName, which makes FindChild both the lookup and the duplicate
	/// check. Without force, an existing child is returned unchanged.
	/// </summary>
	private Transform AddCacheObj(Transform objTrans, string objName, bool force) {
		var effectTrans = objTrans.FindChild(objName);
		//force to update
		if (force || null == effectTrans) {
			if (null != effectTrans) {
				effectTrans.parent = null;
				Spawner.Destroy(effectTrans.gameObject);
			}

			var prefab = ACache.GetPrototype(objName);
			if (null != prefab) {
				var clone = Spawner.Create(prefab);
				clone.name = objName;

				var cloneTrans = clone.transform;
				cloneTrans.parent = objTrans;
				return cloneTrans;
			}
			
			// With no cached prototype, a placeholder named objName is parented at once, so
			// lookups and RemoveCacheObj see it before the asset loads. The loaded clone is then
			// placed under it.
			var fakeParent = new GameObject(objName);
			var fakeTrans = fakeParent.transform;
			fakeTrans.parent = objTrans;

			LoadDynamicAssets(objName, item => {
				// Skips the spawn if the placeholder was destroyed while loading; a destroyed
				// Unity object compares equal to null.
				if (fakeTrans != null) {
					var asynPrefab = item.getResource<GameObject>();
					var clone = Spawner.Create(asynPrefab);
					clone.name = objName;
					
					var cloneTrans = clone.transform;
					cloneTrans.parent = fakeTrans;
					cloneTrans.localPosition = Vector3.zero;
					cloneTrans.localRotation = Quaternion.identity;
					cloneTrans.localScale = Vector3.one;

					// The placeholder copies the clone's layer.
					fakeParent.layer = clone.layer;
				}
			});
			return fakeTrans;
		}
		return effectTrans;
	}

	/// <summary>
	/// Detaches before destroying, so the object no longer counts as a child of obj.
	/// </summary>
	private static void RemoveCacheObj(Transform obj, string objName) {
		if (null != obj) {
			var cached = obj.FindChild(objName);
			if (null != cached) {
				cached.parent = null;
				Spawner.Destroy(cached.gameObject);
			}
		}
	}

	public void DelayReward(int delay = 3) {
		StartCoroutine(DelayRewarding(delay));
	}

	/// <summary>
	/// Pauses ThreadSyncher for the whole wait, then destroys the client players and quits the
	/// battle.
	/// </summary>
	private IEnumerator DelayRewarding(int delay) {
		ThreadSyncher.Pause = true;
		yield return new WaitForSeconds(delay);

		ClientManager.Destroy();
		BattleManager.Quit();
	}

	public void AddExplosive() {
		StartCoroutine(LoadExplosive());
	}

	/// <summary>
	/// Loads the C4 gun assets and instantiates the prefab directly, without pooling, before
	/// handing it to ClientManager.
	/// </summary>
	private IEnumerator LoadExplosive() {
		yield return StartCoroutine(AssetLoader.LoadGunPrefab("C4", 0));

		var prototype = global::AssetLoader.GetTpsGunPrefab("C4");

		var explosive = (GameObject)Instantiate(prototype);
		var matHolder = global::AssetLoader.GetTpsMaterialHolder("C4", 0);
		if (null != matHolder) {
			matHolder.Apply(explosive);
		}

		ClientManager.OnExplosiveCreated(explosive);
	}

	public void AddDropItem(string itemName, Vector3 position, DropInfo info) {
		LoadDynamicAssets(itemName, item => {
			var prototype = item.getResource<GameObject>();
			if (null != prototype) {
				var clone = Spawner.Create(prototype);
				var trans = clone.transform;
				trans.position = position;
                // Each drop gets a random rotation about Y.
                trans.rotation = Util.RandomQuaternionInY();
				ClientManager.OnDropItemCreated(clone, info);
			}
		});
	}
	
	/// <summary>
	/// Sends one CsTick per second for as long as this component is enabled.
	/// </summary>
	public IEnumerator SendTickTask(int bornIdx) {
		while (enabled) {
			yield return new WaitForSeconds(1);

			RoomServer.Instance.Send(new CsTick(bornIdx));
		}
	}

	public void TryStartSendTick(int bornIdx) {
		// Started and stopped by name because StopCoroutine(string) only stops coroutines started
		// with a string, so at most one tick loop runs.
		StopCoroutine("SendTickTask");
		StartCoroutine("SendTickTask", bornIdx);
	}
	#endregion

	#region dynamic resource
	/// <summary>
	/// All dynamic assets live under the "dynamic/" prefix. The handler runs when assetLoader
	/// finishes loading.
	/// </summary>
	public void LoadDynamicAssets(string resname, Action<BundleItem> handler) {
		assetLoader.Load("dynamic/" + resname, handler);
	}
	#endregion
}
