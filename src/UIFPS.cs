/*
 * Shows the frames counted over the last second and the allocated memory in the top-left corner,
 * refreshing both once a second.
 */
using UnityEngine;
using System.Collections;

public class UIFPS : MonoBehaviour
{
    private int mFrames;
    public static int fps;
    public static int memory;
    // Use this for initialization
    public void Start ()
    {
        StartCoroutine(UpdateFPS());
    }

    private IEnumerator UpdateFPS()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            fps = mFrames;
            mFrames = 0;

            // Bytes are divided by one million, so 52,400,000 bytes shows as 52MB.
            memory = (int)(Profiler.GetTotalAllocatedMemory()/1000000);
        }
    }

    // Update is called once per frame
    public void Update () 
    {
        if (Time.timeScale > 0.01f)
            ++mFrames;
    }

    public void OnGUI()
    {
        GUI.contentColor = Color.red;
        GUI.skin.label.fontSize = 20;
        GUI.Label(new Rect(10, 10, 150, 60), memory + "MB" + ":" + fps);
    }
}
