/*
 * After the base Awake, finds the child "Particle System" and sets start size 0.5.
 */
using UnityEngine;

public class ANameCard : ABaseMark 
{
	public override void Awake()
	{
		base.Awake();
		particle = cachedTrans.FindChild("Particle System").GetComponent<ParticleSystem>();
		startsize = 0.5F;
	}
}
