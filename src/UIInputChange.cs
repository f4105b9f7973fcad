using System;
using UnityEngine;

/// <summary>
/// Added beside a UIInput: passes the text to Changed each time it is typed.
/// </summary>
public class UIInputChange : MonoBehaviour
{
    public event Action<string> Changed;

    void OnInputChanged(UIInput input)
    {
        if (Changed != null)
            Changed(input.text);
    }
}
