/*
 * Holds one reward detail row: a seek prop and its status value.
 */
using UnityEngine;
using com.syvanex.data;

public class SeekRewardDetailData {

    public SeekProp prop;
    public int status;

}
