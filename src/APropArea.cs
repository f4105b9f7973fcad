/*
 * A trigger area that shows the bomb panel's supply prompt while the local player's living warrior
 * is inside it and hides the prompt when he leaves. Each trigger callback first checks the
 * collider through GetActivator, which with its default argument accepts only the user's own
 * warrior. It then acts on the area's type and always passes the call on to the base area.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class APropArea : ATransparentArea
{
    public enum Type
    {
        Ammo,
    }
    /// <summary>
    /// Ammo is the only type, so every accepted enter, stay or exit drives the supply prompt.
    /// </summary>
    public Type type;
    public override void OnTriggerEnter(Collider c)
    {
        Warrior user = GetActivator(c);
        if (user != null)
        {
            switch (type)
            {
                case Type.Ammo:
                    {
                        BombPanel.Instance.ShowSupply(true);
                        break;
                    }
            }
        }
        base.OnTriggerEnter(c);
    }
    public override void OnTriggerStay(Collider c)
    {
        Warrior user = GetActivator(c);
        if (user != null)
        {
            switch (type)
            {
                case Type.Ammo:
                    {
                        // Showing the prompt again on each stay frame keeps it on for as long as
                        // the warrior remains inside.
                        BombPanel.Instance.ShowSupply(true);
                        break;
                    }
            }
        }
        base.OnTriggerStay(c);
    }
    public override void OnTriggerExit(Collider c)
    {
        Warrior user = GetActivator(c);
        if (user != null)
        {
            switch (type)
            {
                case Type.Ammo:
                    {
                        // Only an accepted exit hides the prompt, so a warrior who dies inside
                        // fails the alive check and produces no hide here.
                        BombPanel.Instance.ShowSupply(false);
                        break;
                    }
            }
        }
        base.OnTriggerExit(c);
    }
}
