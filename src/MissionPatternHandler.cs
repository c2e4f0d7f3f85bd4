/*
 * Mission-mode handler: on creation it hides the mission list. After the first button finishes, it
 * lays out buttons for the remaining step buttons, a back button and a numbered help list. Buttons
 * must be pressed in order, and the expected one opens an OperationTipUI panel whose confirm
 * button starts it. The back button restores the saved player pose, destroys the spawned objects,
 * shows the missions again and stops any running button.
 */
using System.Collections.Generic;
using Common;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public class MissionPatternHandler : PatternHandler
{
    public MissionPatternHandler(Mission mission) : base(mission)
    {
        MissionHolderButtonsHandler(false);
    }

    public override void GenerateStepButtons()
    {
        var buttonObjs = new List<GameObject>();
        var stepHolder = GameObject.Find("StepHolder").transform;
        var stepButtonPrefab = ResourceManager.LoadScenePrefab("StepButton");
        // Index 0 was already started by the base constructor, so layout starts at 1 and shifts
        // left one slot: button 1 sits at x=0 and button 3 at x=180.
        for (var i = 1; i < StepButtons.Count; i++)
        {
            var stepButtonObj = Object.Instantiate(stepButtonPrefab);
            stepButtonObj.GetComponent<Image>().sprite = ResourceManager.LoadSprite(StepButtons[i].Sprite);
            stepButtonObj.transform.SetParent(stepHolder, false);
            stepButtonObj.transform.Translate(new Vector3((i - 1) * 90, 0, 0));
            StepButton stepButton = StepButtons[i];
            // Copying into a local gives each listener its own button, not the loop index.
            stepButtonObj.GetComponent<Button>().onClick.AddListener(() => { StepButtonHandler(stepButton); });
            buttonObjs.Add(stepButtonObj);
        }

        GenerateBackButton(buttonObjs, stepHolder);
        var tipText = GameObject.Find("ExpertTipUI").GetComponentInChildren<Text>();
        tipText.text = GetHelpText();
    }

    private void MissionHolderButtonsHandler(bool isShow)
    {
        var missionHolder = GameObject.Find("MissionHolder").transform;
        for (var i = 0; i < missionHolder.childCount; i++)
        {
            var child = missionHolder.GetChild(i);
            Object.FindObjectOfType<UIMissionWindow>().SetVisible(child, isShow);
        }
    }

    public override void StepButtonHandler(StepButton stepButton)
    {
        // Clicks are ignored while a button runs or when the clicked button is not the next one
        // after iStepButton; after button 2 finishes, only button 3 responds.
        if (currentStepButton != null && currentStepButton.isStart)
            return;
        var index = StepButtons.IndexOf(stepButton);
        if (iStepButton + 1 != index)
            return;
        var operationTipUI = GameObject.Find("OperationTipUI");
        // An existing tip panel blocks creating another, so repeat clicks do nothing until it is
        // confirmed.
        if (operationTipUI == null)
        {
            var operationTipUIPrefab = ResourceManager.LoadScenePrefab("OperationTipUI");
            operationTipUI = Object.Instantiate(operationTipUIPrefab);
            operationTipUI.name = "OperationTipUI";
            var prefabCanvas = GameObject.Find("PrefabCanvas").transform;
            operationTipUI.transform.SetParent(prefabCanvas, false);
            operationTipUI.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                // The index and current button change only on confirmation, and the order check
                // above compares against them.
                iStepButton = StepButtons.IndexOf(stepButton);
                stepButton.Start();
                currentStepButton = stepButton;
                Object.Destroy(operationTipUI);
            });
            var tipText = operationTipUI.transform.GetChild(1).GetComponent<Text>();
            // This equals stepButton's name because the order check already passed.
            tipText.text = StepButtons[iStepButton + 1].Name;
        }
    }

    private void GenerateBackButton(List<GameObject> buttonObjs, Transform stepHolder)
    {
        var backButtonPrefab = ResourceManager.LoadScenePrefab("BackButton");
        var backButtonObj = Object.Instantiate(backButtonPrefab);
        backButtonObj.transform.SetParent(stepHolder, false);
        backButtonObj.GetComponent<Button>().onClick.AddListener(() =>
        {
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            player.position = mainActorPosition;
            player.rotation = mainActorRotation;
            Object.Destroy(prefabManager);
            foreach (var buttonObj in buttonObjs)
                Object.Destroy(buttonObj);
            Object.Destroy(backButtonObj);
            MissionHolderButtonsHandler(true);
            currentStepButton?.Stop();
            // Back to -1 with no current button, so later notices are dropped until a mission
            // starts again.
            iStepButton = -1;
            currentStepButton = null;
        });
    }

    private string GetHelpText()
    {
        var helpText = string.Empty;
        // Help lines are numbered from 1 and skip the button at index 0.
        for (var i = 1; i < StepButtons.Count; i++) helpText += $"{i}、{StepButtons[i].Name}\n";
        return helpText;
    }
}
