/*
 * Renders all four decoration slots of the purchasing actor: for each slot number it asks
 * DepotManager for the equipped item id and starts that slot's RenderTask coroutine with the
 * shared text id.
 */
using UnityEngine;

/// <summary>
/// 装饰
/// </summary>
public class Decorations : MonoBehaviour
{
    public DecorationItem head;
    public DecorationItem face;
    public DecorationItem Spine;
    public DecorationItem Pelvis;

    public void Render(int textid)
    {
        int head = DepotManager.GetSubjoin(EquipManager.purchasingActor.id, 101);
        StartCoroutine(this.head.RenderTask(head, textid));

        int face = DepotManager.GetSubjoin(EquipManager.purchasingActor.id, 104);
        StartCoroutine(this.face.RenderTask(face, textid));

        // Slot 102 goes to the Spine item, matching Spine2 in DecorationItem.
        int neck = DepotManager.GetSubjoin(EquipManager.purchasingActor.id, 102);
        StartCoroutine(Spine.RenderTask(neck, textid));

        int pelvis = DepotManager.GetSubjoin(EquipManager.purchasingActor.id, 103);
        StartCoroutine(Pelvis.RenderTask(pelvis, textid));
    }
}
