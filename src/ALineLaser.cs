/*
 * Draws a laser from an origin transform along one of its six local directions, stopping at the
 * first hit within distance. Awake hides the renderer and deactivates the object, so callers must
 * activate it before Emit, since a coroutine cannot start on an inactive object. Emit shows the
 * line and runs DiffuseTask, while FixedUpdate retraces the end on each physics step until Stop
 * hides the line again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 实时的线性激光特效.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class ALineLaser : MonoBehaviour
{
    public enum Direction
    {
        front=0, back, up, down, left, right
    }

    public float velTransfer = 50;
    public float velFlow = 50;
    public float width = 1f;
    public float distance = 10f;

    public float scale = 1;

    public Vector3 from = new Vector3();
    public Vector3 end = new Vector3();

    public Transform origin;
    public Direction dir;

    /// <summary>
    /// 激光使用的闪电材质
    /// </summary>
    private Material laserMaterial;
    private int velocityPropID;

    public LineRenderer lineRenderer { get; private set; }

    private int diffuseIndex;

    public void Awake()
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        lineRenderer.enabled = false;
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(0, Vector3.zero);
        // materials returns this renderer's own material instances, so setting _Velocity later
        // affects only this laser.
        laserMaterial = lineRenderer.materials[0];
        velocityPropID = Shader.PropertyToID("_Velocity");
        this.gameObject.SetActive(false);
    }

    protected void FixedUpdate()
    {
        if (!lineRenderer.enabled) {
            return;
        }
        Vector3 ori =origin.forward;
        // front needs no case because it is the default set above.
        switch (dir)
        {
            case Direction.back:
                ori = -origin.forward;
                break;
            case Direction.up:
                ori = origin.up;
                break;
            case Direction.down:
                ori = -origin.up;
                break;
            case Direction.left:
                ori = -origin.right;
                break;
            case Direction.right:
                ori = origin.right;
                break;
        }
        RaycastHit hitInfo;
        if (Physics.Raycast(origin.position, ori, out hitInfo, distance, 1048577))
        {
            // The end is pushed 0.2 past the hit point so the beam reaches into the surface.
            end = hitInfo.point + ori*0.2f;
        } 
        else
        {
            end = origin.position + ori*distance;
        }
        from = origin.position;
        lineRenderer.SetPosition(0, from);
        lineRenderer.SetPosition(1, end);
    }

    public void Emit(float dis, float scle, float wd)
    {
        distance = dis;
        scale = scle;
        width = wd;
        from = end = origin.position;
        StartCoroutine(DiffuseTask());
    }

    public void Stop()
    {
        this.lineRenderer.enabled = false;
        if (this.origin!=null)
        {
            this.from = this.end = this.origin.position;
        }
    }

    private IEnumerator DiffuseTask()
    {
        laserMaterial.SetFloat(velocityPropID, velFlow);

        // A fresh index lets a later Emit take over; the older loop exits at its next check.
        int tmpIndex = ++diffuseIndex;
        lineRenderer.enabled = true;
        lineRenderer.SetWidth(width*scale, width*scale);
        lineRenderer.SetPosition(0, from);
        lineRenderer.SetPosition(1, from);
        float time = 0;
        // The duration is fixed from the positions at the start, while the loop lerps between the
        // live from and end fields that FixedUpdate keeps moving; for example, 10 units at
        // velTransfer 50 takes 0.2 seconds.
        float duration = Vector3.Distance(from, end)/velTransfer;
        while (tmpIndex == diffuseIndex && time < duration) {
            yield return 0;
            time += Time.deltaTime;
            lineRenderer.SetPosition(1, Vector3.Lerp(from, end, time / duration));
        }

        lineRenderer.SetPosition(1, end);
    }
}
