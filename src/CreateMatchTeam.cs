/*
 * A dialog with name, QQ and phone labels. The close button hides it through DialogMgr. The create
 * button only checks the name length before closing it the same way. OnDisable blanks all three
 * labels, so the dialog always reopens empty.
 */
using UnityEngine;
       

public class CreateMatchTeam : Dialog {

    public UILabel inputName;
    public UILabel inputQQ;
    public UILabel inputTel;
    public GameObject close;
    public GameObject create;
    private int iconIndex = 1;

    public void Awake() {
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(create).onClick += OnCreate;
    }

    private void OnClose(GameObject go) {
        DialogMgr.Hide(this);
    }

    private void OnCreate(GameObject go) {
        // A name longer than 8 characters leaves the dialog open. A name of 8 or fewer characters
        // falls through to the same hide as the close button.
        if (inputName.text.Length > 8) {
            return;
        }

        OnClose(null);
    }

    public void OnEnable() {

    }

    public void OnDisable() {
        inputTel.text = string.Empty;
        inputQQ.text = string.Empty;
        inputName.text = string.Empty;
    }

    public void Render() {
    }
}
