/*
 * Holds one mission's ordered step buttons and routes its lifecycle. Initialize links each
 * button's steps to that button's DoNext and each button's completion to FinishedStepButton. Start
 * creates the pattern handler, which starts the first button at once, and notices go to the
 * handler's current button. Finishing the first button generates the remaining buttons, and in
 * Test mode finishing the last one removes them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;
using UGUI.Framework;

public class Mission
{
    [XmlAttribute] public string Name { get; set; }

    [XmlIgnore] public PatternHandler patternHandler;

    [XmlElement("StepButton", typeof(StepButton))]
    public List<StepButton> StepButtons { get; set; } = new List<StepButton>();

    public void Initialize()
    {
        foreach (var stepButton in StepButtons)
        {
            stepButton.FinishedStepButtonAction = FinishedStepButton;
            stepButton.Steps.ForEach(item => item.FinishedAction += stepButton.DoNext);
        }
    }

    public void NoticeMessage(NoticeParam param)
    {
        // Requires Start to have run so patternHandler exists; when there is no current button,
        // the notice is dropped.
        patternHandler.currentStepButton?.NoticeCurrentStep(param);
    }

    public void Start()
    {
        switch (MonoSingleton<MainController>.Instance.currentPattern)
        {
            case Pattern.Mission:
                patternHandler = new MissionPatternHandler(this);
                break;
            case Pattern.Test:
                patternHandler = new TestPatternHandler(this);
                break;
        }
    }

    public void FinishedStepButton()
    {
        switch (MonoSingleton<MainController>.Instance.currentPattern)
        {
            case Pattern.Mission:
                // Mission mode reacts only when the first button finishes; later buttons end with
                // no further action.
                if (!patternHandler.IsFirstButton)
                    break;
                patternHandler.GenerateStepButtons();
                break;
            case Pattern.Test:
                {
                    MonoSingleton<UIManager>.Instance.GetWindow<UIPrefabWindow>().StartTimer();
                    if (patternHandler.IsFirstButton)
                        patternHandler.GenerateStepButtons();
                    else if (patternHandler.IsLastButton)
                    {
                        var testPatternHandler = patternHandler as TestPatternHandler;
                        testPatternHandler?.DestroyStepButtons();
                    }
                }
                break;
        }
    }
}
