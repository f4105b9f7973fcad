/*
 * Plain holder for a mode id and a special id.
 */
using UnityEngine;

public class ModeListData
{
    public int modeid;
    public int specialid;
}
