/*
 * Base for match panels, with empty OnShow and OnReset hooks for subclasses.
 */
using UnityEngine;

public class MatchPanel : MonoBehaviour
{   
    public virtual void OnShow() { }
    public virtual void OnReset() { }
}
