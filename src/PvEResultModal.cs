/*
 * Modal with the PvE result, filled on each enable. It reads the local fight detail and the
 * challenge mode for the current level, and returns early, leaving the old contents, if either is
 * missing. It shows the total score, grade progress, grade icon and grade markers placed along the
 * left-to-right line. It then lists scored terms and medals, clears the unused rows, and plays the
 * effect for the grade reached. OnDisable clears the medals and stops the effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

/// <summary>
/// 结算确认界面
/// </summary>
public class PvEResultModal : BaseModal
{
    //关闭按钮
    public GameObject close;
    //等级进度条
    public UISlider grade_prog;
    public PVEGradeItem[] grades;
    //当前等级
    public UISprite gradeIcon;
    //总分
    public UILabel totalscore;
    //评分项目
    public UILabel[] terms;
    public UILabel[] scores;
    //勋章
    public UITexture[] medals;
    public UILabel[] medal_scores;

    //评分位置
    public Transform left;
    public Transform right;
    public ParticleSystem[] gradeFXs;

    private ParticleSystem gradeFX;

    public Vector3 GetPosition(float lerp)
    {
        // lerp runs from 0 at left to 1 at right, e.g. a gradeProg of 50 becomes 0.5 and places
        // the marker midway.
        return Vector3.Lerp(left.localPosition, right.localPosition, lerp);
    }

    /// <summary>
    /// 将对象从 Hierarchy 视图中激活时调用。
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(close).onClick += OnClose;
    }

    private void OnClose(GameObject go)
    {
        ModalMgr.Hide(this);
    }

    /// <summary>
    /// 在对象变为启用和激活状态时此函数被调用。
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        var detail = CurrentRoom.PVESelfFightDetail;
        if (detail == null)
        {
            // 数据还没有
            return;
        }

        var mode = GameData.instance.GetChallengeMode(CurrentRoom.PVE_LevelId);
        if (mode == null)
        {
            return;
        }

        //总分
        totalscore.text = detail.sumscore.ToString(CultureInfo.InvariantCulture);

        //显示登记
        grade_prog.sliderValue = GameData.instance.GetPVEProg(mode, detail.sumscore);
        gradeIcon.spriteName = GameData.instance.GetPVEGradeIcon(mode, detail.sumscore);
        // The first marker always has threshold 0, so marker i uses gradeScore[i - 1]; gradeProg
        // needs at least grades.Length entries.
        grades[0].Render(GetPosition(mode.gradeProg[0] * 0.01f), GameData.GradeIcons[0], 0);

        for (int i = 1; i < grades.Length; i++)
        {
            grades[i].Render(GetPosition(mode.gradeProg[i] * 0.01f), GameData.GradeIcons[i], mode.gradeScore[i - 1]);
        }

        var idx = 0;
        // Rows fill in the dictionary's order, skipping keys with no score config; every key in
        // scores must also be in medals, and terms and scores must be long enough.
        foreach (var pair in detail.scores)
        {
            var score = GameData.instance.GetChallengeScore(pair.Key);
            if (score == null)
            {
                continue;
            }

            terms[idx].text = TextPool.Get(score.textid, detail.medals[pair.Key]);
            scores[idx].text = TextPool.Get(677, pair.Value);
            idx++;
        }

        // Blanks the remaining rows so fewer terms than labels leaves no old text.
        for (; idx < terms.Length; idx++)
        {
            terms[idx].text = scores[idx].text = string.Empty;
        }

        //选中的勋章
        idx = 0;
        foreach (var pair in detail.medals)
        {
            var score = GameData.instance.GetChallengeScore(pair.Key);
            // Only entries flagged as medals that also have an icon take a medal slot, so idx can
            // trail the entry count.
            if (score == null || score.isMedal <= 0 || string.IsNullOrEmpty(score.medalIcon))
            {
                continue;
            }

            // Each medal texture loads in its own coroutine, so the icons may appear in any order.
            StartCoroutine(LoadTexture(medals[idx], score.medalIcon));
            medal_scores[idx].text = TextPool.Get(677, score.num);
            idx++;
        }

        for (; idx < medals.Length; idx++)
        {
            medals[idx].mainTexture = null;
            medal_scores[idx].text = string.Empty;
        }

        PlayEffect(GameData.instance.GetPVEGrade(mode, detail.sumscore));
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    private void PlayEffect(int grade)
    {
        // Out-of-range grades are clamped, e.g. grade 5 with 3 effects uses index 2 and a negative
        // grade uses 0.
        gradeFX = gradeFXs[Mathf.Clamp(grade, 0, gradeFXs.Length - 1)];
        gradeFX.gameObject.SetActive(true);
        gradeFX.Play();
    }

    //读取资源
    private IEnumerator LoadTexture(UITexture tex, string path)
    {
        path = GameData.GetPVEMedalPath(path);
        // Loads through the modal's loader, then takes the resource by the same resolved path.
        yield return loader.Load(path, true);
        tex.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    /// <summary>
    /// 当行为变为禁用时此函数被调用。
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        // Clears medal textures and labels so the next opening shows none from this one; term rows
        // are rewritten on enable instead.
        for (int i = 0; i < medals.Length; i++)
        {
            medals[i].mainTexture = null;
            medal_scores[i].text = string.Empty;
        }

        // Stops the effect, clears its particles and deactivates it, then forgets it so a second
        // disable does nothing.
        if (gradeFX != null)
        {
            gradeFX.Stop();
            gradeFX.Clear(true);
            gradeFX.gameObject.SetActive(false);
            gradeFX = null;
        }
    }
}
