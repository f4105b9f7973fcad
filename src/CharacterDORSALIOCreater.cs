/*
 * Role-creation form with an extra invite field. The invite text must be empty or an integer, and
 * a non-numeric value clears the field and shows a notice. A server result of 6 clears the field
 * as well. The inviter id sent with the request is the parsed number, or 0 when the field is empty
 * or not numeric.
 */
using UnityEngine;

public class CharacterDORSALIOCreater : CharacterCreater
{
    public UIInput inviteInput;

    public override void OnEnable()
    {
        base.OnEnable();
        ResetInvite(false);
    }

    protected override int inviterid
    {
        get { int i; return int.TryParse(inviteInput.text, out i) ? i : 0; }
    }

    protected override bool CheckInput()
    {
        if (base.CheckInput())
        {
            int i;
            // An empty field passes and sends inviter id 0.
            if (string.IsNullOrEmpty(inviteInput.text) || int.TryParse(inviteInput.text, out i))
            {
                return true;
            }
            ResetInvite(true);
        }
        return false;
    }

    protected override void ReInput(int result)
    {
        base.ReInput(result);
        if (result == 6) //该邀请人ID不存在
        {
            ResetInvite(true);
        }
    }

    protected void ResetInvite(bool notice)
    {
        inviteInput.text = string.Empty;
        inviteInput.defaultText = TextPool.Get(453);
        if (notice)
        {
            Callboard.Show(438);
        }
    }
}
