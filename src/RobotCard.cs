/*
 * Holds the parts of a robot's card. On disable it hides and drops the head and rank textures and
 * empties both labels, so the card can be reused.
 */
using UnityEngine;

public class RobotCard : MonoBehaviour
{
    public UILabel robotName;
    public UITexture head;
    public UITexture rank;
    public UILabel level;

    public void OnDisable()
    {
        NGUITools.SetActive(head.gameObject, false);
        NGUITools.SetActive(rank.gameObject, false);
        rank.mainTexture = null;
        head.mainTexture = null;
        robotName.text = string.Empty;
        level.text = string.Empty;
        
    }

}
