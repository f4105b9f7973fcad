/*
 * Dialog type with only an empty constructor and no behaviour of its own.
 */
using UnityEngine;
using com.syvanex.fight;

public class RewardOnlineDialog : Dialog
{


	public RewardOnlineDialog ()
	{
	}
}
