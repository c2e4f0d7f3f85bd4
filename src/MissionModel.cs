/*
 * Mission-mode entry: shows the mission window and builds one image button per loaded mission
 * inside MissionHolder, and a click makes that mission current and starts it.
 */
using System.Collections.Generic;
using Common;
using UGUI.Framework;
using UnityEngine;
using UnityEngine.UI;

public class MissionModel : MonoBehaviour
{
    private void Start()
    {
        UIManager.Instance.GetWindow<UIMissionWindow>().SetVisible(true);
        GenerateMissionButtons(MainController.Instance.missions);
    }

    private void GenerateMissionButtons(List<Mission> missions)
    {
        var holder = GameObject.Find("MissionHolder").transform;
        var missionButtonPrefab = ResourceManager.LoadScenePrefab("MissionButton");
        for (var i = 0; i < missions.Count; i++)
        {
            var missionButton = Object.Instantiate(missionButtonPrefab);
            missionButton.GetComponent<Image>().sprite = ResourceManager.LoadSprite(missions[i].Name);
            missionButton.transform.SetParent(holder, false);
            // Stacks buttons downward by 60 units each: index 0 stays at the prefab position and
            // index 2 moves 120 down.
            missionButton.transform.Translate(new Vector3(0, -i * 60, 0));
            AddMissionHandler(missionButton.GetComponent<Button>(), missions[i]);
        }
    }

    private void AddMissionHandler(Button button, Mission mission)
    {
        // The closure captures this call's mission parameter, so each button keeps its own
        // mission.
        button.onClick.AddListener(() =>
        {
            MainController.Instance.currentMission = mission;
            mission.Start();
        });
    }
}
