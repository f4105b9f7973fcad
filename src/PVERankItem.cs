/*
 * One row of the PVE ranking. Render hides the row for null data; otherwise it fills the rank
 * sprite, the name, the score text and a grade icon looked up from the current level and the
 * score.
 */
using UnityEngine;

public class PVERankItemData
{
    public string name;
    public int score;
}

public class PVERankItem : MonoBehaviour
{
    public UISprite Rank;
    public UILabel Name;
    public UILabel Score;
    public UISprite Grade;

    public void Render(PVERankItemData data, int rank = 1)
    {
        if (data != null)
        {
            gameObject.SetActive(true);
            Rank.spriteName = GetRank(rank);
            Name.text = data.name;
            Score.text = TextPool.Get(677, Formatter.ToThousand(data.score, 10000));
            Grade.spriteName = GameData.instance.GetPVEGradeIcon(CurrentRoom.PVE_LevelId, data.score);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ranks 1 to 3 have their own sprite names; any other rank maps to "Icon_" plus the number, so
    /// 4 and 7 give "Icon_4" and "Icon_7".
    /// </summary>
    public static string GetRank(int rank)
    {
        switch (rank)
        {
            case 1:
                return "Icon_Champion";
            case 2:
                return "Icon_Second_Place";
            case 3:
                return "Icon_Third_Place";
            case 4:
                return "Icon_4";
            default:
                return string.Format("Icon_{0}", rank);
        }
    }
}
