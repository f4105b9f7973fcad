/*
 * Configures a monster's attack hand from challenge-monster data and aims it along the monster's
 * body. When the monster's player data names a building as its attack target, hit capture skips
 * the ray and reports one hit on that building. Otherwise it defers to the base hand.
 */
using System.Collections.Generic;
using client;
using client.data;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.gclient;

public class AMonsterHand:ABaseHand
{
    protected PlayerData playerData;
    /// <summary>
    /// Loads the base settings first, then overrides rate, range, fan angle, fire duration and
    /// audio from the ChallengeMonster entry. An unknown id leaves the base values in place.
    /// </summary>
    protected override void Synch(int id)
    {
        base.Synch(id);
        ChallengeMonster player = GameData.instance.GetChallengeMonster(id);
        if(player!=null)
        {
            this.speed = (float)player.atkRate;
            this.range = (float)player.range;
            this.fanAngle = player.fanAngle;
            this.fireDuration = player.atkSpeed;
            this.all_world = true;
            takeAudio = AudioTools.FromAudio(player.takeAudio);
            bodyAudio = AudioTools.FromAudio(player.bodyAudio);
            fireAudio = AudioTools.FromAudio(player.fireAudio);
        }
    }
    protected override Ray GetAimRay()
    {
        return new Ray(warrior.ViewPosition, warrior.trans.forward);
    }
    protected override List<TargetHit> CaptureHit(Ray ray, float maxRange, bool hitAudio = false)
    {
        // Player data is looked up once and cached. A failed lookup is retried on the next call.
        if (playerData == null)
            playerData = DataPool.GetPlayerData(warrior.roleid);
        if (playerData!=null && PVE_Building.IsBuild(playerData.attackaim))
        {
            // The shared hit list goes back to the pool first, so callers get only the building
            // entry.
            Util.ReleaseToPool(cachedTargetHits);
            var pos = PVE_Building.Pos(warrior.roleid);
            var dis = Vector3.Distance(pos, warrior.trans.position);
            cachedTargetHits.Add(new TargetHit(-5, dis, 2,Vector3.one.toBean(),pos.toBean()));
            PVE_Building.HitWall(pos+Vector3.up);
            return cachedTargetHits;
        }
        else
            return base.CaptureHit(ray, maxRange, hitAudio);
    }
}
