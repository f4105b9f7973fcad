/// <summary>
/// Operation panel that, after base setup, sets its player-limit control with the values 8, 2, 12
/// and 2.
/// </summary>
public class HideSeekOperPanel : OperPanel
{ 
    protected override void Awake()
    {
        base.Awake();
        playerLimit.Set(8, 2, 12, 2);
    }
}
