/*
 * Every second it checks the hero's side and, when the side changes, sets the particle material:
 * `muti1` for side 2 and `muti2` otherwise. `side` starts at -1, so the first check always assigns
 * a material.
 */
using System.Collections;
using UnityEngine;

public class AMatrixMark : ANameCard
{
    //相对阵营2的材质(敌我阵营2)，相对阵营1的材质(敌我阵营1)
    public Material muti1;
    public Material muti2;

    private int side = -1;

    protected void OnEnable()
    {
        StartCoroutine(CheckShow());
    }

    protected IEnumerator CheckShow()
    {
        while (true)
        {
            int tmpside = client.DataPool.HeroSide;
            if (tmpside != side)
            {
				particle.renderer.material =  tmpside == 2 ? muti1 : muti2;
            }
            side = tmpside;

            yield return new WaitForSeconds(1f);
        }
    }
}
