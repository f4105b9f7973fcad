/*
 * Resolves one bullet: a raycast along the shot places a bullet hole and impact particle at the
 * hit, and a shot fired by anyone other than the hero also gets a visible trail. Hit decals for
 * non-hero shots appear only near the hero, to limit spawned effects.
 */
using UnityEngine;
using client;

public static class AAmmo {
    #region trigger
    public static void Trigger(float distance, Vector3 org, Vector3 dir, Vector3 firePoint, bool isHero, bool shop)
    {
        RaycastHit hitInfo;
        // The layer mask differs between hide-and-seek and other modes.
        int layerMask = DataPool.IsHideSeek ? 1048833 : 1048577;
        var ret = Physics.Raycast(org, dir, out hitInfo, distance, layerMask);
        if (ret)
        {
            // InHeroVision compares squared distance, so 80 means a radius of about 8.9 units
            // around the hero.
            if (isHero || InHeroVision(80f, hitInfo.point))
            {
                SpawnBulletHole(hitInfo, dir, shop);
            }
        }
        if (!isHero)
        {
            // By default the trail ends 25 units along the shot direction.
            Vector3 firePos = org + dir * 25f;
            if (ret)
            {
                float angle = Vector3.Angle(dir, hitInfo.point - firePoint);
                // When the hit point lies more than 90 degrees off the direction as seen from the
                // muzzle, the trail ends at the hit point instead.
                if (angle > 90f) firePos = hitInfo.point;
            }
            string name = shop ? "Ballistic_3" : "Ballistic_1";
            var trail = ACache.GetPrototype(name);
            // A missing trail prototype just skips the trail; the hole was already placed.
            if (trail == null) return;
            var go = Spawner.Create(trail, false, true);
            var comp = go.GetComponent<AAmmoTrail>();
            comp.Trigger(firePoint, firePos);
        }
    }

    /// <summary>
    /// Returns false when there is no local user.
    /// </summary>
    private static bool InHeroVision(float sqrDistance, Vector3 hitPoint)
    {
        var hero = ClientManager.GetUser();
        if (hero == null) return false;
        var trans = hero.trans;
        return (trans.position - hitPoint).sqrMagnitude <= sqrDistance;
    }

    /// <summary>
    /// Spawns the bullet hole.
    /// </summary>
    /// <param name="hitInfo">The hit info.</param>
    private static void SpawnBulletHole(RaycastHit hitInfo, Vector3 dir, bool shop)
    {
        var hole = ACache.GetPrototype("BulletHole");
        var holeGo = Spawner.Create(hole, false, true);
        var holeTran = holeGo.transform;
        holeTran.localPosition = hitInfo.point;
        // The decal faces into the surface, against the hit normal, while the particle below
        // points along the shot.
        holeTran.localRotation = Quaternion.LookRotation(-hitInfo.normal);

        var effect = ACache.GetPrototype(shop ? "jizhongjingshu02" : "particle_metal");
        var partGo = Spawner.Create(effect, false, true);
        var partTran = partGo.transform;
        partTran.localPosition = hitInfo.point;
        partTran.localRotation = Quaternion.LookRotation(dir);
    }
    #endregion
}
