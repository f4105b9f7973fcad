/*
 * Role-creation form. The dice button fills in a random name, and OnEnable does the same. Confirm
 * first checks the input, then dims the UI and disables itself. It then sends a create request
 * with the name, a random value, the police and terrorist picks from ChooseRole, and an inviter
 * id. A failed result from UserManager.createRoleResult undims the UI and re-enables confirm. A
 * lost server connection starts login again. Subclasses change the checks, the retry handling and
 * the inviter id through the virtual members.
 */
using UnityEngine;
using com.syvanex.login;
using System;

public class CharacterCreater : MonoBehaviour
{
    public const int MaxLength = 8;
    public ChooseRole choose;
    public UIInput nameInput;
    public UIButton dice;
    public UIButton confirm;

    public void Awake()
    {
        UIEventListener.Get(confirm.gameObject).onClick += OnConfirm;
        UIEventListener.Get(dice.gameObject).onClick += OnDice;
        // Static events are subscribed here and removed in OnDestroy, so a destroyed form is no
        // longer called back.
        UserManager.createRoleResult += OnRoleCreatedResult;
        GsServer.Instance.ConnectionLost += this.onConnectionLost;
    }

    public void OnDestroy()
    {
        UserManager.createRoleResult -= OnRoleCreatedResult;
        GsServer.Instance.ConnectionLost -= this.onConnectionLost;
    }

    private void onConnectionLost(bool ret, ConnectionServer.State state)
    {
        ThirdPartyDelegate.Instance.DoLogin();
    }

    public virtual void OnEnable()
    {
        OnDice(null);
    }

    private void OnConfirm(GameObject sender)
    {
        if (!CheckInput())
        {
            return;
        }
        UIDimmer.instance.Show(true);
        confirm.isEnabled = false;
        // The integer overload of Random.Range excludes its upper bound, so the value is 1 to 8.
        GsServer.Instance.Send(new CsCreateRole(nameInput.text, UnityEngine.Random.Range(1, 9), choose.selectedPolice, choose.selectedTerrist, inviterid));
    }

    private void OnDice(GameObject sender)
    {
        nameInput.text = GameData.instance.GetRadName();
    }

    private void OnRoleCreatedResult(int result)
    {
        // Only failures get a reaction here; nothing in this class handles an OK result.
        if (result != (int)CreateRoleResult.OK)
        {
            ReInput(result);
        }
    }

    protected virtual void ReInput(int result)
    {
        UIDimmer.instance.Hide();
        confirm.isEnabled = true;
    }

    protected virtual int inviterid
    {
        get { return 0; }
    }

    protected virtual bool CheckInput()
    {
        string input = nameInput.text;
        // Text equal to the input's defaultText is treated as the untouched placeholder and
        // rejected.
        if (string.IsNullOrEmpty(input) || input.Equals(nameInput.defaultText))
        {
            Callboard.Show(395);
            return false;
        }
        // Names longer than 8 characters are rejected, e.g. a 9-character name shows notice 432.
        if (input.Length > MaxLength)
        {
            Callboard.Show(432);
            return false;
        }
        return true;
    }
}
