/*
 * Named event keys for the offline modes, passed to EventManager.Dispatch to start a mode.
 */
using UnityEngine;
using client;

public class OfflineEvents
{
    public static readonly IndexedString RobotMode = "RobotMode";

    public static readonly IndexedString RangeMode = "RangeMode";

    public static readonly IndexedString GreenMode = "GreenMode";
}
