/*
 * Test-mode handler: after the first button finishes, it lays out the remaining buttons in
 * shuffled order. A click sends a UDP Next message instead of starting a button, and the message
 * flags whether the click matched the expected next button. Results are kept once per name and can
 * be listed as text, and after the last button the generated buttons are destroyed.
 */
using System.Collections.Generic;
using Common;
using Network;
using UnityEngine;
using UnityEngine.UI;

public class TestPatternHandler : PatternHandler
{
    public List<TestResultItem> testResults = new List<TestResultItem>();
    private readonly List<GameObject> buttonObjs = new List<GameObject>();

    public TestPatternHandler(Mission mission) : base(mission)
    {
    }

    public override void GenerateStepButtons()
    {
        var stepHolder = GameObject.Find("StepHolder").transform;
        var stepButtonPrefab = ResourceManager.LoadScenePrefab("StepButton");
        // Shuffles indices 1 to Count-1, so index 0, which the base constructor already ran, never
        // gets a button.
        var numList = CreateRandomNumbers(1, StepButtons.Count);
        for (var i = 0; i < numList.Count; i++)
        {
            var stepButtonObj = Object.Instantiate(stepButtonPrefab);
            stepButtonObj.GetComponent<Image>().sprite = ResourceManager.LoadSprite(StepButtons[numList[i]].Sprite);
            stepButtonObj.transform.SetParent(stepHolder, false);
            stepButtonObj.transform.Translate(new Vector3(i * 90, 0, 0));
            var stepButton = StepButtons[numList[i]];
            stepButtonObj.GetComponent<Button>().onClick.AddListener(() => StepButtonHandler(stepButton));
            buttonObjs.Add(stepButtonObj);
        }
    }

    public void DestroyStepButtons()
    {
        foreach (var buttonObj in buttonObjs) Object.Destroy(buttonObj);
    }

    public override void StepButtonHandler(StepButton stepButton)
    {
        if (currentStepButton != null && currentStepButton.isStart)
            return;
        var index = StepButtons.IndexOf(stepButton);
        // A wrong click reports the expected button's name as an error; at the last button there
        // is no expected one, so nothing is sent.
        if (iStepButton + 1 != index)
        {
            if (HasNextButton)
            {
                var name = StepButtons[iStepButton + 1].Name;
                MonoSingleton<ClientUdpService>.Instance.SendMessage(new NextMessage
                    {Type = MessageType.Next, Name = name, IsError = true, IsDown = false});
            }

            return;
        }

        MonoSingleton<ClientUdpService>.Instance.SendMessage(new NextMessage
            {Type = MessageType.Next, Name = stepButton.Name, IsError = false, IsDown = false});
    }

    private List<int> CreateRandomNumbers(int start, int length)
    {
        // Fills slots start to length-1 with their own index and swaps each with a random slot in
        // that range; start 1 and length 4 yield a permutation of 1, 2, 3, such as 3, 1, 2.
        var numArray = new int[length];
        for (var i = start; i < length; i++) numArray[i] = i;
        for (var i = start; i < length; i++)
        {
            var num = UnityEngine.Random.Range(start, length);
            if (i != num)
            {
                var temp = numArray[i];
                numArray[i] = numArray[num];
                numArray[num] = temp;
            }
        }

        var numList = new List<int>();
        for (var i = start; i < length; i++) numList.Add(numArray[i]);
        return numList;
    }

    public void AddTestResultRecord(string name, bool isError)
    {
        // A later record for the same name is ignored, so the first outcome for each name stands.
        if (testResults.Find(r => { return r.Name == name; }) == null)
            testResults.Add(new TestResultItem {Name = name, IsError = isError});
    }


    public string GetResultText()
    {
        var text = string.Empty;
        // Lines are numbered from 1 and show each name with its IsError value.
        for (var i = 0; i < testResults.Count; i++) text += $"{i + 1}、{testResults[i].Name}---{testResults[i].IsError}\n";
        return text;
    }
}
