/*
 * Confirm dialog where a slider picks how much mastery to buy with gems, showing the percent and
 * the gem cost against the maximum. Awake reads the gem price per point from price entry 6.
 * Confirming passes the cost to UserManager.CanBuy, then runs the base confirm and hides the
 * dialog.
 */
using System;
using com.syvanex.data;

public class SpeedUpTask : ConfirmDialog
{

    public UILabel title;

    public UILabel costVal;

    public UISprite weapon;

    public UILabel proficiency;

    public UISlider process;

    int taskId = 0;

    bool dirty = false;

    bool started = false;

    int toAddExp = 0;

    int costForPerExp = 0;

    int curExp = 0;

    int mastery = 0;

    public override void Awake()
    {
        base.Awake();
        process.onValueChange += new UISlider.OnValueChange(this.onValueChanged);
        Price prt = GameData.instance.getPrice(6);
        costForPerExp = prt.gem;
    }

    public void setDataSource(int dataSource)
    {
        taskId = dataSource;
    }

    private void onValueChanged(float val)
    {
        // Values within 0.005 of either end snap the slider to that end.
        if (val > 0.995f)
        {
            process.sliderValue = 1f;
            val = 1f;
        }
        if (val < 0.005f)
        {
            process.sliderValue = 0f;
            val = 0f;
        }
        if (dirty || !started)
        {
            return;
        }
        // With val 0.5, mastery 80, curExp 30 and 2 gems per point, this shows 40%, sets toAddExp
        // to 10 and shows the cost as 20/100.
        int temp = (int)Math.Floor((float)val * mastery);
        string prog = temp + "%";
        proficiency.text = prog;
        float maxgem = (mastery - curExp) * costForPerExp;
        toAddExp = temp - curExp;
        int gem = toAddExp * costForPerExp;
        costVal.text = string.Format("{0}/{1}", gem, maxgem);
    }

    public void Render()
    {
    }

    public override void onConfirm()
    {
        int gem = toAddExp * costForPerExp;
        Price cost = new Price();
        cost.gem = gem;
        UserManager.CanBuy(cost, 1);
        base.onConfirm();
        DialogMgr.Hide(this);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        process.sliderValue = 0;
        process.minVal = 0;
        process.maxVal = 1;
        toAddExp = 0;
    }
}
