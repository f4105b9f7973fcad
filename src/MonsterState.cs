/*
 * Runs a state machine for one monster, built on its Warrior and an optional NavMeshAgent. Callers
 * set the target with Chase and clear it with Patrol. Each frame, Update then either stops and
 * attacks on a cooldown when the target is within reach, or re-paths toward it while chasing. Sync
 * moves the monster to a given position: by pathing when the agent is enabled, or by teleport
 * otherwise.
 */
using UnityEngine;
using client;
using client.data;
using com.syvanex.data;

/// <summary>
/// A PvE monster's state machine: patrol, chase its target and attack it when in reach. Native
/// monsters (those chasing the hero) are driven here; others follow the server's position syncs.
/// </summary>
public class MonsterState : MonoBehaviour
{
	public enum State { Idle, Patrol, Chase, Attack, Skill }

	public State state { get; private set; }
	public Warrior target { get; private set; }
	public bool ActiveSkilling { get; private set; }
	public int HitAudioId { get; private set; }
	/// <summary>
	/// Stays at 1 unless Start finds a ChallengeMonster for this role's monsterid.
	/// </summary>
	public float actor_scale = 1f;

	private Warrior warrior;
	private NavMeshAgent agent;
	/// <summary>
	/// Reach in world units, measured centre to centre between the two transforms.
	/// </summary>
	private float attackRange = 2f;
	private float attackInterval = 1.5f;
	/// <summary>
	/// Starts at 0, so the first attack can fire once Time.time passes 1.5.
	/// </summary>
	private float lastAttack;

	public void Start()
	{
		warrior = GetComponent<Warrior>();
		agent = GetComponent<NavMeshAgent>();
		PlayerData data = DataPool.GetPlayerData(warrior.roleid);
		if (data != null)
		{
			ChallengeMonster monster = GameData.instance.GetChallengeMonster(data.monsterid);
			if (monster != null)
			{
				actor_scale = monster.actor_scale;
			}
		}
	}

	public void Sync(Vector3 pos)
	{
		if (agent != null && agent.enabled)
		{
			agent.SetDestination(pos);
		}
		else
		{
			transform.position = pos;
		}
	}

	public void Chase(Warrior target, Vector3 dest)
	{
		this.target = target;
		state = State.Chase;
		if (agent != null && agent.enabled)
		{
			agent.SetDestination(dest);
		}
	}

	public void Patrol(int targetid)
	{
		// targetid is not read. Clearing target makes Update return early until Chase sets a new
		// one.
		target = null;
		state = State.Patrol;
	}

	public void SkillStart(int skillid)
	{
		ActiveSkilling = true;
		state = State.Skill;
		if (warrior != null && warrior.behaviour != null)
		{
			warrior.behaviour.SkillReady(skillid, warrior.ViewPosition, transform.eulerAngles);
		}
		// Both are set back inside the same call once SkillReady returns, so state ends as Chase
		// if there is a target and Patrol if not.
		ActiveSkilling = false;
		state = target != null ? State.Chase : State.Patrol;
	}

	public void Update()
	{
		if (warrior == null || !warrior.alive || target == null) return;
		if (!target.alive)
		{
			// A dead target drops the monster to Patrol, which clears target.
			Patrol(target.roleid);
			return;
		}
		Vector3 offset = target.trans.position - warrior.trans.position;
		// Example: at distance 1.8 the monster stops and attacks; at 2.5 it keeps chasing.
		if (offset.magnitude <= attackRange)
		{
			state = State.Attack;
			if (agent != null && agent.enabled) agent.Stop();
			// Example: after an attack at time 10.0, the next one fires on the first frame after
			// 11.5.
			if (Time.time - lastAttack > attackInterval && warrior.weapon != null)
			{
				lastAttack = Time.time;
				warrior.weapon.Attack();
			}
		}
		else if (state == State.Attack || state == State.Chase)
		{
			// Only Attack or Chase re-path here, so a monster in Idle stays put even when it has a
			// target.
			state = State.Chase;
			if (agent != null && agent.enabled) agent.SetDestination(target.trans.position);
		}
	}
}
