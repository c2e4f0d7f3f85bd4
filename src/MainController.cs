/*
 * Sets up the scene on Start: it indexes every PathManager by object name, loads and wires the
 * missions from Missions.xml, and adds a MissionModel or a TestModel according to currentPattern.
 * At runtime it turns left clicks on RayHit-layer colliders, Return presses and trigger entries
 * into NoticeParam objects for the current mission. In Test mode it mirrors clicks and Return over
 * UDP and applies incoming Next and Notice messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Common;
using DG.Tweening;
using Network;
using SWS;
using UGUI.Framework;
using UnityEngine;

public class MainController : MonoSingleton<MainController>
{
    public List<Mission> missions;
    public Mission currentMission;
    public Pattern currentPattern = Pattern.Mission;
    private Camera mainCamera;
    public Dictionary<string, PathManager> pathManagerDic = new Dictionary<string, PathManager>();

    private void Start()
    {
        var pathManagers = FindObjectsOfType<PathManager>();
        // Dictionary.Add throws on duplicate keys, so each PathManager needs a distinct name;
        // Waypoint.Name is looked up here.
        foreach (var pathManager in pathManagers) pathManagerDic.Add(pathManager.name, pathManager);
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Missions must load before a model is added, because MissionModel.Start reads the list.
        LoadMissions();
        UIManager.Instance.GetWindow<UIPrefabWindow>().SetVisible(true);
        switch (currentPattern)
        {
            case Pattern.Mission:
                gameObject.AddComponent<MissionModel>();
                break;
            case Pattern.Test:
                gameObject.AddComponent<TestModel>();
                break;
        }
    }

    public void DoNextStepButton(NextMessage message)
    {
        // Assumes the current mission runs a TestPatternHandler.
        var testPattern = currentMission.patternHandler as TestPatternHandler;
        testPattern.AddTestResultRecord(message.Name, message.IsError);
        UIManager.Instance.GetWindow<UIPrefabWindow>().StopTimer();
        // The index advances before IsDown is checked, so a down message only restarts the timer
        // and does not start the next button.
        testPattern.iStepButton++;
        if (message.IsDown)
        {
            UIManager.Instance.GetWindow<UIPrefabWindow>().StartTimer();
            return;
        }

        testPattern.StepButtons[testPattern.iStepButton].Start();
        testPattern.currentStepButton = testPattern.StepButtons[testPattern.iStepButton];
    }

    public void ReceiveNoticeMessage(NoticeMessage message)
    {
        // The KeyCode text must be an exact KeyCode enum name; otherwise Enum.Parse throws.
        var param = new NoticeParam {Name = message.Name, KeyCode = (KeyCode) Enum.Parse(typeof(KeyCode), message.KeyCode)};
        currentMission?.NoticeMessage(param);
    }

    private void Update()
    {
        OnClickRay();
        if (Input.GetKeyDown(KeyCode.Return))
        {
            var param = new NoticeParam {KeyCode = KeyCode.Return};
            currentMission?.NoticeMessage(param);
            SendNoticeMessage(param);
        }
    }

    private void OnClickRay()
    {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0))
        {
            var ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("RayHit"))
                {
                    var param = new NoticeParam {Name = hit.collider.gameObject.name};
                    currentMission?.NoticeMessage(param);
                    SendNoticeMessage(param);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Trigger notices stay local and are not sent over UDP.
        var param = new NoticeParam {Name = other.name};
        currentMission?.NoticeMessage(param);
    }

    private void LoadMissions()
    {
        // The path is relative to the working directory, and each deserialized mission is wired
        // through Initialize.
        using (StreamReader reader = new StreamReader("Missions.xml"))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Mission>));
            missions = (List<Mission>) serializer.Deserialize(reader);
            missions.ForEach(item => { item.Initialize(); });
        }
    }

    private void SendNoticeMessage(NoticeParam param)
    {
        if (currentPattern == Pattern.Test)
            MonoSingleton<ClientUdpService>.Instance.SendMessage(new NoticeMessage
                {Type = MessageType.Notice, Name = param.Name, KeyCode = param.KeyCode.ToString()});
    }
}
