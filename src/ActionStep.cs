/*
 * Runs one scripted actor action within a step sequence. DoStep either spawns a prefab under the
 * PrefabManager-tagged object or finds an existing object by Name, sets an optional animator bool,
 * and then dispatches on ActionType. Clone and Arrive can attach a spline mover that follows a
 * path from MainController.pathManagerDic. Event waits for the actor's AnimatorEventBehaviour
 * cancel callback, and Wait hands off to a coroutine. StopStep clears the animator flag and may
 * destroy the actor unless Keep is set.
 */
using System.Xml.Serialization;
using Common;
using UnityEngine;

public class ActionStep : Step
{
    private Transform target;
    [XmlAttribute] public ActionType ActionType { get; set; }
    [XmlAttribute] public string Name { get; set; }
    [XmlAttribute] public string PositionObjName { get; set; }
    [XmlAttribute] public string Rename { get; set; }
    [XmlAttribute] public bool Destroy { get; set; }
    [XmlAttribute] public bool LookUp { get; set; }
    [XmlAttribute] public bool Keep { get; set; }
    [XmlAttribute] public float WaitTime { get; set; }
    [XmlAttribute] public string Condition { get; set; }

    /// <summary>
    /// This is optional; when it is null, Clone skips movement, and Arrive has no other way to
    /// finish in this class.
    /// </summary>
    public Waypoint Waypoint { get; set; }

    [XmlIgnore]
    public Transform Target
    {
        get
        {
            // Searches under the first child of the scene object named after the current mission,
            // so a mission must be current before Target is read; a null result is searched for
            // again on the next read.
            if (target == null)
            {
                var parent = GameObject.Find(MonoSingleton<MainController>.Instance.currentMission.Name).transform
                    .GetChild(0);
                target = TransformHelper.FindChildByName(parent, PositionObjName);
            }

            return target;
        }
    }

    [XmlIgnore] public GameObject ActorGo { get; set; }

    public override void DoStep()
    {
        var parent = GameObject.FindGameObjectWithTag("PrefabManager").transform;
        // The actor must be resolved first, because SetAnimatorState and every action handler
        // dereference ActorGo.
        ActorGo = GetActorGo(parent);
        SetAnimatorState(true);
        switch (ActionType)
        {
            case ActionType.Clone:
                DoCloneStep();
                break;

            case ActionType.Event:
                DoEventStep();
                break;

            case ActionType.Arrive:
                DoArriveStep();
                break;

            case ActionType.Wait:
                DoWaitStep();
                break;
        }
    }

    private void DoCloneStep()
    {
        if (Waypoint != null)
        {
            var move = ActorGo.AddComponent<SWS.splineMove>();
            move.speed = Waypoint.Speed;
            move.pathContainer = MonoSingleton<MainController>.Instance.pathManagerDic[Waypoint.Name];
            move.StartMove();
            move.events[move.events.Count - 1].AddListener(() =>
            {
                if (Destroy)
                    UnityEngine.Object.Destroy(ActorGo);
            });
        }

        // Completion does not wait for movement: a positive WaitTime defers it to the base
        // coroutine, and otherwise FinishStep runs at once.
        if (WaitTime > 0)
            MonoSingleton<MainController>.Instance.StartCoroutine(WaitForSeconds(WaitTime));
        else
            FinishStep();
    }

    private void DoEventStep()
    {
        // Completion comes only from the actor's AnimatorEventBehaviour; clones get one in
        // CloneActorGo, so an actor found with LookUp must already carry it.
        ActorGo.GetComponent<AnimatorEventBehaviour>().cancelAnimHandler += () => { FinishStep(); };
    }

    private void DoArriveStep()
    {
        if (Waypoint != null)
        {
            var move = ActorGo.AddComponent<SWS.splineMove>();
            move.speed = Waypoint.Speed;
            move.pathContainer = MonoSingleton<MainController>.Instance.pathManagerDic[Waypoint.Name];
            move.StartMove();
            move.events[move.events.Count - 1].AddListener(() =>
            {
                // Rotation is an "x,y,z" Euler string such as "0,90,0"; fewer than three parts or
                // non-numeric text makes the parse throw.
                if (!string.IsNullOrEmpty(Waypoint.Rotation))
                {
                    var rotationArr = Waypoint.Rotation.Split(',');
                    ActorGo.transform.rotation = Quaternion.Euler(float.Parse(rotationArr[0]),
                        float.Parse(rotationArr[1]), float.Parse(rotationArr[2]));
                }

                FinishStep();
            });
        }
    }

    private void DoWaitStep()
    {
        if (WaitTime > 0) MonoSingleton<MainController>.Instance.StartCoroutine(WaitForSeconds(WaitTime));
    }

    private GameObject GetActorGo(Transform parent)
    {
        if (!LookUp)
            return CloneActorGo(parent);
        return FindActorGo(parent);
    }

    private GameObject FindActorGo(Transform parent)
    {
        // Prefers a child of the PrefabManager parent, then falls back to a scene-wide search by
        // the same name.
        var currentActorGo = TransformHelper.FindChildByName(parent, Name);
        if (currentActorGo != null)
            return currentActorGo.gameObject;
        return GameObject.Find(Name);
    }

    private GameObject CloneActorGo(Transform parent)
    {
        GameObject go = null;
        var actorPrefab = ResourceManager.LoadScenePrefab(Name);
        // Without PositionObjName the clone keeps the prefab's local pose under parent; otherwise
        // it takes Target's world position and rotation.
        if (string.IsNullOrEmpty(PositionObjName))
            go = Object.Instantiate(actorPrefab, parent);
        else
            go = Object.Instantiate(actorPrefab, Target.position, Target.rotation, parent);
        if (!string.IsNullOrEmpty(Rename))
            go.name = Rename;
        go.AddComponent<AnimatorEventBehaviour>();
        return go;
    }

    private void SetAnimatorState(bool state)
    {
        if (ActorGo.GetComponent<Animator>() != null && !string.IsNullOrEmpty(Condition))
            ActorGo.GetComponent<Animator>().SetBool(Condition, state);
    }

    public override void StopStep()
    {
        // Keep leaves the actor alive and animating; Destroy applies only when Keep is false.
        if (!Keep) SetAnimatorState(false);
        if (!Keep && Destroy)
            Object.Destroy(ActorGo);
    }
}
