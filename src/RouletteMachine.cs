using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effect ids of the roulette.
/// </summary>
public static class EffectID
{
	public const int EFFECT_POPGIFT = 1;
}

/// <summary>
/// The roulette's light runs over the cells and stops on the cell of the drawn lottery (or at
/// pos when one is given); successive spins run one round instead of three. Completed tells the
/// drawn lottery.
/// </summary>
public class RouletteMachine : MonoBehaviour
{
	public RouletteCell[] cells;
	public float stepTime = 0.05f;
	public GameObject[] effects;

	public event Action<int> Completed;

	int current;

	public void Startup(int lotteryid, int pos, bool successive)
	{
		int target = pos;
		if (target < 0)
		{
			target = Array.FindIndex(cells, c => c.lotteryid == lotteryid);
		}
		StartCoroutine(Spin(lotteryid, Mathf.Max(target, 0), successive ? 1 : 3));
	}

	IEnumerator Spin(int lotteryid, int target, int rounds)
	{
		int steps = rounds * cells.Length + (target - current + cells.Length) % cells.Length;
		for (int i = 0; i < steps; i++)
		{
			cells[current].lit.SetActive(false);
			current = (current + 1) % cells.Length;
			cells[current].lit.SetActive(true);
			yield return new WaitForSeconds(stepTime);
		}
		if (Completed != null)
		{
			Completed(lotteryid);
		}
	}

	public void Fill(List<int> advanced, List<int> finished)
	{
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].lit.SetActive(advanced.Contains(i));
			cells[i].finished.SetActive(finished.Contains(i));
		}
	}

	public void DestroyEffect(int effectId)
	{
		if (effectId >= 0 && effectId < effects.Length)
		{
			effects[effectId].SetActive(false);
		}
	}
}
