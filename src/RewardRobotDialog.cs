/*
 * Result dialog for a match against bots, built from RobotLevelData on enable. It sets the win or
 * loss icon and animates the score. It fills, sorts and renders the record list with the MVP
 * marked, then plays effects. It shows a first-win reward panel when any reward is positive.
 * Closing is ignored for one second after opening and then also calls
 * UserManager.TrytTriggerWeaponInstrument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.fight;
using UnityEngine;
using com.syvanex.data;

public class RewardRobotDialog : Dialog {
    public GameObject firstWin;
    public CountAnimation labelScore;
    public UILabel labelFirstWin;
    public UILabel labelLevel;
    public GameObject background;
    public GameObject close;
    public UISprite resultIcon;

    public ParticleSystemController effects;
    public GameObject effectPosProvider;

    BattleRecordListMgr recordListMgr;

    /// <summary>
    /// Starts at float.MaxValue, so OnClose ignores clicks until OnEnable records the real time.
    /// </summary>
    float showTime = float.MaxValue;

    public override void Awake() {
        recordListMgr = NGUITools.GetInChild<BattleRecordListMgr>(gameObject);
        UIEventListener.Get(close).onClick += OnClose;        
    }

	public override void OnEnable() {
		base.OnEnable();
        showTime = Time.time;
        resultIcon.spriteName = RobotLevelData.IsMyWin ? "Icon_Victory" : "Icon_Defeat";

        StartCoroutine(RenderScore(RobotLevelData.Score));

		System.Collections.Generic.List<PlayerResult> results = RobotLevelData.Results;
		
		// With no results, the list and its effects are skipped; the score and first-win parts
		// still run.
		if(results.Count > 0)
		{			
			BattleRecordItemData[] datas = new BattleRecordItemData[results.Count];
			for (int i = 0; i < results.Count; i++)
			{
				BattleRecordItemData data = new BattleRecordItemData()
				{
					roleid = results[i].roleid,
					playerName = results[i].name,
					head = results[i].head,
					deaths = results[i].deads,
					kills = results[i].kills,
					rank = results[i].rank,
					score = results[i].score,
                    side = results[i].side,
                    star = results[i].stars
				};

				datas[i] = data;
			}

			// Sorting happens before JudgeMVP, which gets the ordered array, and before the list
			// receives its data.
			Array.Sort(datas, BattleRecordItemComparer.instance);
            BattleRecordItemComparer.instance.JudgeMVP(datas);
			recordListMgr.SetDataSouce(datas);
			StartCoroutine (RenderRecordList());	
		}

        RenderFirstWin(RobotLevelData.RewardID, RobotLevelData.Gold, RobotLevelData.Honor, RobotLevelData.Gem, RobotLevelData.Exp);
	}

    public override void OnDisable()
    {
        base.OnDisable();
        // Stops the score and list coroutines, so they don't keep running after the dialog closes.
        StopAllCoroutines();

        if (effects != null)
            effects.gameObject.SetActive(false);
    }

    IEnumerator RenderScore(int scores)
    {
        // Starts the count animation one frame after enabling.
        yield return 0;
        labelScore.startValue = 0;
        labelScore.valueToChange = scores;
    }

    IEnumerator RenderRecordList()
    {
        yield return StartCoroutine(recordListMgr.RenderTask());

        if (effects != null && effectPosProvider != null)
        {
            if (!effects.gameObject.activeInHierarchy) {
                effects.gameObject.SetActive(true);
            }
            effects.Play(effectPosProvider.transform.position);
        }
    }

    void RenderFirstWin(int levelid, int gold,int honor, int gem, int exp)
    {
        // The panel shows when any of gold, honor or gem is positive; exp alone doesn't show it.
        bool visible = gold > 0 || honor > 0 || gem >0;
        firstWin.SetActive(visible);

        if(visible){
            // Only the first positive reward is named, checked in the order gold, honor, gem. For
            // example, gold 0 and honor 50 shows 50 with concept 2.
            if(gold>0){
                labelFirstWin.text = TextPool.Get(301, levelid, gold, TextPool.GetConcept(1), exp);
            }else if (honor > 0){
                labelFirstWin.text = TextPool.Get(301, levelid, honor, TextPool.GetConcept(2), exp);
            }else if (gem > 0){
                labelFirstWin.text = TextPool.Get(301, levelid, gem, TextPool.GetConcept(3), exp);
            }else {
                labelFirstWin.text = string.Empty;
            }

            // Looks up the following level, levelid + 1. If none is configured, the label is left
            // blank.
            var aiLevel = RobotConfigs.Instance.GetAILevel(levelid + 1); // 挑战下个关卡
            labelLevel.text = aiLevel != null ? TextPool.Get(315, aiLevel.id, aiLevel.name) : string.Empty;

            // The panel grows in by scaling from three times its size down to normal over half a
            // second.
            TweenScale.Begin(firstWin, 0.5f, Vector3.one * 3, Vector3.one);
        }
    }

    void OnClose(GameObject go) {
        // Clicks within one second of showTime are ignored. Opened at 10.0, a click at 10.8
        // returns and a click at 11.0 closes.
        if (Time.time < showTime + 1)
            return;

        DialogMgr.Hide(this);
        UserManager.TrytTriggerWeaponInstrument();
    }
}
