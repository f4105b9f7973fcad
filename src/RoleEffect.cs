/*
 * Temporarily swaps every material on a warrior's body, current weapon, hooked grenades and
 * subjoined objects for new materials built on replaceShader, keeping each original main texture.
 * Attach applies the swap and assigns arsenal callbacks, so later weapon switches and hooks are
 * swapped too. The original material arrays are saved per renderer so DisableEffects can put them
 * back. The component removes itself when the warrior resets or once Time.time passes destTime.
 * OnDestroy clears the callbacks and restores everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleEffect : MonoBehaviour {
	
	/// <summary>
	/// These hold the original sharedMaterials arrays per renderer, for the body, the weapon and
	/// grenades, and the subjoins respectively; DisableEffects writes them back.
	/// </summary>
	private readonly Dictionary<Renderer,Material[]> prevRoleMaterials = new Dictionary<Renderer, Material[]>();
	private readonly Dictionary<Renderer,Material[]> prevWeaponMaterials = new Dictionary<Renderer, Material[]>();
	private readonly Dictionary<Renderer,Material[]> prevSubsMaterials = new Dictionary<Renderer, Material[]>();
	/// <summary>
	/// These hold the replacement materials created here. Reset destroys only roleMatResources; the
	/// weapon, grenade and subjoin materials are also passed to a Releaser on their object.
	/// </summary>
	protected readonly List<Material> roleMatResources = new List<Material>(10);
	protected readonly List<Material> weaponMatResources = new List<Material>(10);
	protected readonly List<Material> subResources = new List<Material>(10);
	
	public Shader replaceShader;
	protected Warrior warrior;
	[HideInInspector]public float destTime;
	
	protected void ReplaceRoleShader() {
		// Within one call, replacements are shared by source material name. For example, two
		// renderers that both use a material named X get the same new material, so each distinct
		// name is created only once.
		var name2Material = new Dictionary<string,Material>();
		foreach(var renderer in warrior.renders) {
			var mats = renderer.sharedMaterials;
			prevRoleMaterials[renderer] = mats;
			var newMats = new Material[mats.Length];
			for(var i=0; i<newMats.Length; i++) {
				if(!name2Material.TryGetValue(mats[i].name, out newMats[i])) {
					newMats[i] = new Material(this.replaceShader){mainTexture=mats[i].mainTexture};
					roleMatResources.Add(newMats[i]);
					name2Material.Add(mats[i].name, newMats[i]);
				}
			}
			renderer.sharedMaterials = newMats;
		}
	}
	
	protected void ReplaceWeaponShader() {
		// A switch brings in a new weapon, so the saved arrays and created materials of the
		// previous weapon are dropped first.
		prevWeaponMaterials.Clear();
		weaponMatResources.Clear();

		var name2Material = new Dictionary<string,Material>();
		// replace weapon shader
		var renderers = this.warrior.weapon.GetComponentsInChildren<Renderer>();
		var releaser = this.warrior.weapon.GetComponent<Releaser>() ?? this.warrior.weapon.gameObject.AddComponent<Releaser>();
		foreach(var renderer in renderers) {
			// Only mesh and skinned mesh renderers are swapped; other renderer types, such as
			// particle renderers, keep their materials.
			if(!(renderer is MeshRenderer || renderer is SkinnedMeshRenderer)) {
				continue;
			}
			var mats = renderer.sharedMaterials;
			prevWeaponMaterials[renderer] = mats;
			var newMats = new Material[mats.Length];
			for(var i=0; i<newMats.Length; i++) {
				if(name2Material.TryGetValue(mats[i].name, out newMats[i])) {
					continue;
				}
				newMats[i] = new Material(this.replaceShader){mainTexture=mats[i].mainTexture};
				name2Material.Add(mats[i].name, newMats[i]);
				weaponMatResources.Add(newMats[i]);
				releaser.addAutoReleaseResource(newMats[i]);
			}
			renderer.sharedMaterials = newMats;
		}
		if(this.warrior.weapon != null) {
			// Weapon effects stay off while the swap is active, and DisableEffects turns them back
			// on.
			this.warrior.weapon.SetFxActive(false);
		}
	}

	/// <summary>
	/// 重置回到还没有替换之前的状态。
	/// </summary>
	protected void Reset() {
		// The originals are restored before the saved arrays are cleared; clearing first would
		// lose them.
		this.DisableEffects();
		this.prevRoleMaterials.Clear();
		this.prevWeaponMaterials.Clear();
		this.weaponMatResources.Clear();
		this.prevSubsMaterials.Clear();
		this.subResources.Clear();
		foreach (var mat in roleMatResources) {
			Destroy(mat);
		}
		this.roleMatResources.Clear();
	}

	public void OnDestroy() {
		if(this.warrior != null) {
			this.warrior.OnReset -= this.OnReset;
			var arsenal = this.warrior.arsenal;
			// The arsenal callbacks are plain assignments rather than events, so they are set to
			// null instead of unsubscribed.
			arsenal.SwitchCompleted = null;
			arsenal.GrenadeHooked = null;
			arsenal.HookCompleted = null;
		}
		this.Reset();
	}

	protected void DisableEffects() {
		foreach(var kvp in this.prevRoleMaterials) {
			if(kvp.Key != null) {
				kvp.Key.sharedMaterials = kvp.Value;
			}
		}
		foreach(var kvp in this.prevWeaponMaterials) {
			if(kvp.Key != null) {
				kvp.Key.sharedMaterials = kvp.Value;
			}
		}
		foreach(var kvp in this.prevSubsMaterials) {
			if(kvp.Key != null) {
				kvp.Key.sharedMaterials = kvp.Value;
			}
		}
		if(this.warrior != null && this.warrior.weapon != null) {
			this.warrior.weapon.SetFxActive(true);
		}
	}
	
	protected void OnSubJoinHooked(GameObject subJoin) {
		var name2Material = new Dictionary<string,Material>();
		var renderers = subJoin.GetComponentsInChildren<Renderer>();
		var releaser = subJoin.GetComponent<Releaser>() ?? subJoin.AddComponent<Releaser>();
		foreach(var renderer in renderers) {
			if(!(renderer is MeshRenderer || renderer is SkinnedMeshRenderer)) {
				continue;
			}
			var mats = renderer.sharedMaterials;
			prevSubsMaterials[renderer] = mats;
			var newMats = new Material[mats.Length];
			for(var i=0; i<newMats.Length; i++) {
				if(name2Material.TryGetValue(mats[i].name, out newMats[i])) {
					continue;
				}
				newMats[i] = new Material(this.replaceShader){mainTexture=mats[i].mainTexture};
				name2Material.Add(mats[i].name, newMats[i]);
				this.subResources.Add(newMats[i]);
				releaser.addAutoReleaseResource(newMats[i]);
			}
			renderer.sharedMaterials = newMats;
		}
	}
	
	protected void OnWeaponSwitched(GameObject gun) {
		this.ReplaceWeaponShader();
	}

	public void Attach(Warrior warrior) {
		// Reset runs first, so attaching again, or attaching to a different warrior, undoes the
		// previous swap before the new one starts.
		Reset();

		this.warrior = warrior;
		this.ReplaceRoleShader();
		if(warrior.weapon != null) {
			this.ReplaceWeaponShader();
		}
		foreach(var hooked in warrior.arsenal.subjoins.Values) {
			OnSubJoinHooked(hooked);
		}
		warrior.arsenal.SwitchCompleted = OnWeaponSwitched;
		warrior.arsenal.GrenadeHooked = OnGrenadeHooked;
		warrior.arsenal.HookCompleted = OnSubJoinHooked;
		warrior.OnReset += this.OnReset;
	}

	private void OnGrenadeHooked(GameObject grenade) {
		var renderers = grenade.GetComponentsInChildren<Renderer>();
		var releaser = this.warrior.weapon.GetComponent<Releaser>() ?? this.warrior.weapon.gameObject.AddComponent<Releaser>();
		foreach(var renderer in renderers) {
			if(!(renderer is MeshRenderer || renderer is SkinnedMeshRenderer)) {
				continue;
			}
			var mats = renderer.sharedMaterials;
			prevWeaponMaterials[renderer] = mats;
			var newMats = new Material[mats.Length];
			for(var i=0; i<newMats.Length; i++) {
				// Unlike the other swaps, grenade materials are not shared by name: each slot gets
				// its own new material, registered with the weapon's Releaser.
				newMats[i] = new Material(this.replaceShader){mainTexture=mats[i].mainTexture};
				weaponMatResources.Add(newMats[i]);
				releaser.addAutoReleaseResource(newMats[i]);
			}
			renderer.sharedMaterials = newMats;
		}
	}

	private void OnReset(Warrior player) {
		// DestroyImmediate runs OnDestroy, which restores the original materials.
		DestroyImmediate(this);
	}

	public virtual void Start() {
		// A destTime of 0 or less means there is no timed removal.
		if(this.destTime > 0f) {
			StartCoroutine(CheckEnd());
		}
	}

	private IEnumerator CheckEnd() {
		// The time is checked every half second, so removal can happen up to 0.5 s after destTime.
		while(Time.time < this.destTime) {
			yield return new WaitForSeconds(0.5f);
		}
		DestroyImmediate(this);
	}
}
