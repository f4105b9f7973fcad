/*
 * Sways this transform in a figure-eight: x follows sin(t) and y follows sin(2t), both scaled by a
 * wave ratio and eased toward with Lerp each frame. The ratios are recomputed from the local
 * user's movement action and pose whenever either changes or the component is enabled.
 */
using UnityEngine;
using UnityEngine.Assertions;
using client;

public class WalkSway : MonoBehaviour {

    private const float WaveScale = 0.04f;

    private float _time;

    private float _waveRatio = 0.125f;
    private float _speedRatio = 1f;
    
    private Transform cachedTrans;

    public float lerpScale = 0.5f;

    public void Update() {
        _time += Time.deltaTime * this._speedRatio;
        // Running (wave ratio 1) gives peak offsets of 0.04 in x and 0.03 in y; idle (0.125) gives
        // 0.005 and 0.00375.
        float x = this._waveRatio * WaveScale * Mathf.Sin(this._time);
        float y = this._waveRatio * WaveScale * Mathf.Sin(2*this._time) * 0.75f;
        // z is kept as it is, and Lerp moves only part of the way each frame (deltaTime times
        // lerpScale), which smooths changes in the ratios.
        cachedTrans.localPosition = Vector3.Lerp(cachedTrans.localPosition, new Vector3(x, y , cachedTrans.localPosition.z), Time.deltaTime * lerpScale);
    }

    public void Awake() {
        var warrior = ClientManager.GetUser();
        cachedTrans = transform;
        if(warrior != null) {
            enabled = true;
            warrior.MoveChangeEvent += OnMoveStateChanged;
            warrior.PoseChangeEvent += OnPoseStateChanged;
        }
        // Any value set in the Inspector is overridden to 0.5.
        lerpScale = 0.5f;
    }
    
    public void OnDestroy() {
        var warrior = ClientManager.GetUser();
        if(warrior != null) {
            warrior.MoveChangeEvent -= OnMoveStateChanged;
            warrior.PoseChangeEvent -= OnPoseStateChanged;
        }
    }
    
    public void OnEnable() {
        if(enabled) {
            CalcRatio();
        }
    }

    private void OnMoveStateChanged(EAction action) {
        CalcRatio();
    }

    private void OnPoseStateChanged(EPose pose) {
        CalcRatio();
    }

    private void CalcRatio() {
        var warrior = ClientManager.GetUser();
        // With no user, or a dead user, the wave ratio becomes 0 and the speed ratio is left
        // unchanged.
        if(warrior == null || !warrior.alive) {
            this._waveRatio = 0f;
            return;
        }
        this._waveRatio = 0.125f;
        this._speedRatio = 1f;
        switch(warrior.action) {
        case EAction.Run:
            this._waveRatio = 1f;
            this._speedRatio = 5.5f;
            break;
        case EAction.Walk:
            this._waveRatio = 0.25f;
            this._speedRatio = 2f;
            break;
        case EAction.Idle:
            this._waveRatio = 0.125f;
            this._speedRatio = 1f;
            break;
        }
        switch(warrior.pose) {
        case EPose.Jump:
            // The pose multiplies the action's ratio; for example, walking while crouched gives
            // 0.25 × 0.5 = 0.125.
            this._waveRatio *= 1.5f;
            break;
        case EPose.Stand:
            this._waveRatio *= 1f;
            break;
        case EPose.Crouch:
            this._waveRatio *= 0.5f;
            break;
        }
    }
}
