/*
 * Firing-range result dialog. On enable it fills the record score and the stats, then either the
 * reward lines for the levels reached or a hint about the next goal. It then backs up FireRange
 * and starts a staged intro animation. Clicking either background closes it, but not within one
 * second of opening.
 */
using System.Text;
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// View.
/// 爽宝点
/// </summary>
public class ScoreDialog : Dialog {

	public GameObject bg1;
	public GameObject bg2;

    public UILabel title;
	public UILabel highScore;
	public UILabel breaks;
	public UILabel hitRate;
	public UILabel crazes;
	public UILabel backTip;

	public UILabel reward;
	public UILabel remind;
    public GameObject refreshRecord;

    public ParticleSystemController effect;

    float showTime = float.MaxValue;

	/// <summary>
	/// Every label starts at zero scale and zero alpha. The title and high score then scale from 48
	/// down to 24 with 0.7 s gaps, and the three stats scale from 80 down to 30 with 0.5 s gaps.
	/// After 2.9 s of waits in total, the effect plays at the high score label.
	/// </summary>
	IEnumerator StartAnimaton() {
		Transform label = highScore.transform;
		Vector3 zero = Vector3.zero;
		crazes.transform.localScale = zero;
		hitRate.transform.localScale = zero;
		breaks.transform.localScale = zero;

		title.transform.localScale = zero;
		label.localScale = zero;

		crazes.alpha = hitRate.alpha = breaks.alpha = title.alpha = highScore.alpha = 0;

		Vector3 fromSize = new Vector3(48f, 48f, 48f);
		Vector3 toSize = new Vector3(24f, 24f, 24f);
		TweenScale.Begin(title.gameObject, 0.5f, fromSize, toSize);
		TweenAlpha.Begin(title.gameObject, 0.5f, 0f, 1f);
		yield return new WaitForSeconds(0.7f);
		TweenScale.Begin(highScore.gameObject, 0.5f, fromSize, toSize);
		TweenAlpha.Begin(highScore.gameObject, 0.5f, 0f, 1f);
		yield return new WaitForSeconds(0.7f);

		fromSize = new Vector3(80f, 80f, 80f);
		toSize = new Vector3(30f, 30f, 30f);
		TweenScale.Begin(breaks.gameObject, 0.5f, fromSize, toSize);
		TweenAlpha.Begin(breaks.gameObject, 0.5f, 0f, 1f);
		yield return new WaitForSeconds (0.5f);
		TweenScale.Begin(hitRate.gameObject, 0.5f, fromSize, toSize);
		TweenAlpha.Begin(hitRate.gameObject, 0.5f, 0f, 1f);
		yield return new WaitForSeconds(0.5f);
		TweenScale.Begin(crazes.gameObject, 0.5f, fromSize, toSize);
		TweenAlpha.Begin(crazes.gameObject, 0.5f, 0f, 1f);
		yield return new WaitForSeconds(0.5f);

        effect.Play(highScore.transform.position, false);
	}

    public override void OnDisable()
    {
        base.OnDisable();
        // Remind is hidden here and in Awake; OnEnable shows it only when no reward range applies.
        remind.gameObject.SetActive(false);
        if (effect != null)
            effect.gameObject.SetActive(false);
    }

    public override void Awake()
    {
        UIEventListener.Get(bg1.gameObject).onClick += OnClose;
        UIEventListener.Get(bg2.gameObject).onClick += OnClose;
        remind.gameObject.SetActive(false);
    }

	public override void OnEnable() {
		base.OnEnable();

        var range = RangeLevelData.Reward;
        var score = FireRange.Score;
        // If range.score is 120 and FireRange.Score is 100, the new-record marker shows and the
        // high score label shows 120. Otherwise the label shows FireRange.Score.
        refreshRecord.SetActive(range.score > score);
		title.text = TextPool.Get(294, range.score);
		highScore.text = TextPool.Get(295, range.score > score ? range.score : score);
		breaks.text = FireRange.breaks.ToString ();
		hitRate.text = FireRange.hitRate.ToString ();
		crazes.text = FireRange.crazes.ToString ();

        backTip.text = TextPool.Get(296);
		// A valid range needs levelfrom above zero and not past levelto. For example, levelfrom 2
		// and levelto 4 gives three reward lines joined by newlines, with none after the last
		// line.
		if (0 < range.levelfrom && range.levelfrom <= range.levelto) {
			reward.gameObject.SetActive (true);
			remind.gameObject.SetActive (false);
			StringBuilder sb = new StringBuilder ();
			for (int i = range.levelfrom; i <= range.levelto; i++) {
				TargetReward reward = RangeConfigs.Instance.GetReward (i);
				sb.Append (TextPool.Get (298, reward.score, reward.rewardEXP, reward.rewardGold, reward.rewardBloodGem));
				if (i < range.levelto) {
					sb.Append ("\n");
				}
			}
			this.reward.text = sb.ToString ();
		} else {
			remind.gameObject.SetActive(true);
			reward.gameObject.SetActive(false);
			// When no next goal is configured, text 299 is shown instead of a target score.
			TargetReward nextgoal = RangeConfigs.Instance.GetReward (range.nextgoal);
			if (nextgoal != null) {
				remind.text = TextPool.Get (297, nextgoal.score);
			} else {
				remind.text = TextPool.Get(299);
			}
		}

        // Called only after every FireRange value above has been read into the labels.
        FireRange.Backup();

        // OnClose compares against this time to ignore clicks in the first second.
        showTime = Time.time;
        StartCoroutine(StartAnimaton());
	}


	void OnClose(GameObject go) {
        if (Time.time < showTime + 1)
            return;

		DialogMgr.Hide (this);
	}
}
