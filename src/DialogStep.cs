/*
 * Shows a message prefixed by Role in the scene's DialogUI panel until a Return-key notice
 * finishes the step; StopStep hides the panel again.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class DialogStep : Step, INotice
{
    private GameObject dialogUI;
    [XmlAttribute] public Role Role { get; set; }

    [XmlAttribute] public string Message { get; set; }

    public override void DoStep()
    {
        dialogUI = GameObject.Find("DialogUI");
        Object.FindObjectOfType<UIMissionWindow>().SetVisible(dialogUI.transform, true);
        var text = dialogUI.transform.GetChild(0).GetComponent<Text>();
        // For example, Message "Go" shows as the role name, a colon, then "Go".
        text.text = Role + ":" + Message;
    }

    public override void StopStep()
    {
        Object.FindObjectOfType<UIMissionWindow>().SetVisible(dialogUI.transform, false);
    }

    public void Notice(NoticeParam param)
    {
        if (param.KeyCode == KeyCode.Return)
            FinishStep();
    }
}
