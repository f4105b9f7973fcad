/*
 * Holds a chip's id, chosen count and total, and raises an event whenever the count is set.
 */
using UnityEngine;

public class ChipListInfo
{
    public delegate void OnCountChanged(int id, int amountChanged);

    public event OnCountChanged OnCountChange;

    public int _curCount = 0;
    public int curCount
    {
        get
        {
            return _curCount;
        }
        set
        {
            if(OnCountChange != null)
            {
                // Listeners get the signed difference before the new value is stored, so going
                // from 3 to 5 passes +2.
                OnCountChange(id, value - _curCount);
            }
            _curCount = value;
        }
    }

    public int total = 0;

    public int id = 0;
}
