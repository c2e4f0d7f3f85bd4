/*
 * Runs a button's steps in sequence. Start runs the step at iStep, and each finished step advances
 * through DoNext; after the last step the index resets and FinishedStepButtonAction fires. Stop
 * aborts the running step, and notices reach the running step only when it implements INotice.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.Events;

public class StepButton
{
    [XmlIgnore] public UnityAction FinishedStepButtonAction;

    private int iStep;
    public bool isStart;

    [XmlAttribute] public string Name { get; set; }

    [XmlAttribute] public string Sprite { get; set; }

    [XmlAttribute] public Role Role { get; set; }

    /// <summary>
    /// Each XML child element name maps to a Step subclass, and document order is execution order.
    /// </summary>
    [XmlElement("ActionStep", typeof(ActionStep))]
    [XmlElement("DialogStep", typeof(DialogStep))]
    [XmlElement("MoveStep", typeof(MoveStep))]
    [XmlElement("OperationStep", typeof(OperationStep))]
    [XmlElement("TipStep", typeof(TipStep))]
    [XmlElement("AudioStep", typeof(AudioStep))]
    [XmlElement("WaitStep", typeof(WaitStep))]
    public List<Step> Steps { get; set; } = new List<Step>();

    public void DoNext()
    {
        iStep++;
        if (iStep < Steps.Count)
        {
            Steps[iStep].DoStep();
            return;
        }

        // With 3 steps, DoNext after the last step makes iStep 3, so it resets to 0 and reports
        // completion.
        iStep = 0;
        isStart = false;
        FinishedStepButtonAction?.Invoke();
    }

    public void Start()
    {
        if (!isStart)
        {
            isStart = true;
            Steps[iStep].DoStep();
        }
    }

    public void Stop()
    {
        if (isStart && iStep < Steps.Count)
        {
            Steps[iStep].StopStep();
            iStep = 0;
            isStart = false;
        }
    }

    public void NoticeCurrentStep(NoticeParam param)
    {
        if (isStart && iStep < Steps.Count)
        {
            if (Steps[iStep] is INotice step)
                step.Notice(param);
        }
    }
}
