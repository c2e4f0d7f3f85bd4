/*
 * Shared state for a running mission. The constructor saves the player's pose for a later restore,
 * spawns a PrefabManager instance, and starts the first step button at once, making it current
 * with iStepButton 0. Subclasses decide how the remaining buttons appear and respond.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public abstract class PatternHandler
{
    public StepButton currentStepButton;
    public GameObject prefabManager;

    public Vector3 mainActorPosition;
    public Quaternion mainActorRotation;
    public List<StepButton> StepButtons;

    /// <summary>
    /// With 4 buttons, index 0 is first, 3 is last, and HasNextButton holds for 0 to 2.
    /// </summary>
    public bool HasNextButton => iStepButton < StepButtons.Count - 1;
    public bool IsFirstButton => iStepButton == 0;
    public bool IsLastButton => iStepButton == StepButtons.Count - 1;
    public int iStepButton = -1;

    public PatternHandler(Mission mission)
    {
        StepButtons = mission.StepButtons;
        var player = GameObject.FindGameObjectWithTag("Player").transform;
        mainActorPosition = player.position;
        mainActorRotation = player.rotation;
        var prefabHolder = ResourceManager.LoadScenePrefab("PrefabManager");
        prefabManager = Object.Instantiate(prefabHolder);
        StepButtons[0].Start();
        iStepButton = StepButtons.IndexOf(StepButtons[0]);
        currentStepButton = StepButtons[0];
    }

    public abstract void GenerateStepButtons();
    public abstract void StepButtonHandler(StepButton stepButton);
}
