/*
 * Holds one praise record together with a time, with no behavior of its own.
 */
using System;
using com.syvanex.friend;

public class PraiseData
{
    public DateTime time;
    public PraiseInfo praiseInfo;
}
