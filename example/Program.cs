// The example: does the host's part that Unity would do, and no more. It builds the scene and the
// prefabs the scripts look up (in code: engine scenes and prefab files are not written), runs
// frames at the engine's fixed step, turns typed lines into input and prints what is on screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Scene
{
    public static void Build(bool test)
    {
        Engine.Reset();
        Directory.SetCurrentDirectory(AppContext.BaseDirectory); // MainController reads Missions.xml here
        Engine.Layers.Add("RayHit");

        var player = Go("Player", null, 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<RigidbodyFirstPersonController>();
        Go("MainCamera", player, 0, 0.6f, 0).AddComponent<Camera>().gameObject.tag = "MainCamera";
        player.AddComponent<MainController>().currentPattern = test ? Pattern.Test : Pattern.Mission;

        var canvas = Go("Canvas");
        var prefabWindow = Go("UIPrefabWindow", canvas);
        prefabWindow.AddComponent<UIPrefabWindow>();
        Go("StepHolder", prefabWindow);
        Texted(Hidden(Go("TipUI", prefabWindow)), "TipText");
        Texted(Hidden(Go("DialogUI", prefabWindow)), "DialogText");
        var timer = Hidden(Go("CountdownTimer", prefabWindow));
        Texted(timer, "TimerText");
        Texted(timer, "MissionNameText");
        var result = Hidden(Go("TestResult", prefabWindow));
        Texted(result, "ResultText");
        Go("TestResultHidenButton", result);
        var missionWindow = Go("UIMissionWindow", canvas);
        missionWindow.AddComponent<UIMissionWindow>();
        Go("MissionHolder", missionWindow);
        Texted(Hidden(Go("ExpertTipUI", missionWindow)), "ExpertTipText");
        Go("ExpertTipSwitch", missionWindow);
        var testWindow = Go("UITestWindow", canvas);
        testWindow.AddComponent<UITestWindow>();
        var info = Go("StudentInfoPanel", testWindow);
        Go("StudentName", info).AddComponent<InputField>();
        Go("RoleDropdown", info).AddComponent<Dropdown>().options =
            Enum.GetNames(typeof(Role)).Select(role => new Dropdown.OptionData { text = role }).ToList();
        Go("LoginEntryButton", info);
        var entry = Go("CreateOrJionGroupPanel", testWindow);
        Go("CreateGroupButton", entry);
        Go("SelectGroupButton", entry);
        var select = Go("SelectGroupPanel", testWindow);
        Go("GroupDropdown", select).AddComponent<Dropdown>();
        Go("JoinGroupButton", select);
        Go("FinishCreateButton", Go("FinishedPanel", testWindow));
        Go("PrefabCanvas", canvas);

        // Per mission: child 0 holds where actors appear, child 1 where MoveStep goes.
        var fire = Go("站台火灾");
        Go("Places", fire);
        Trigger(Go("ExtinguisherPoint", Go("Targets", fire), 6, 1, 4));
        var fall = Go("站台乘客摔倒");
        var places = Go("Places", fall);
        Go("Entrance", places, -8, 0, 6);
        Go("AccidentSpot", places, -1, 0, 8);
        Go("StaffRoom", places, 8, 0, 6);
        Trigger(Go("AccidentPoint", Go("Targets", fall), -2, 1, 5));
        Path("PassengerPath", -8, 0, 6, 0, 0, 6, 8, 0, 6);
        Path("StaffPath", 8, 0, 6, 0, 0, 8);

        // The demos.
        var demoCamera = Go("DemoCamera");
        demoCamera.AddComponent<Camera>();
        Walker(demoCamera, Path("CameraPath", 0, 5, -10, 0, 5, 10), 5).AddComponent<CameraInputDemo>();
        var walker = Go("Walker");
        walker.AddComponent<Animator>();
        Walker(walker, Path("WalkerPath", 10, 0, 0, 10, 0, 10), 2).AddComponent<PathInputDemo>();
        var motor = Go("Motor", null, 12, 1, 12).AddComponent<RotationHelper>();
        motor.duration = 2;
        motor.rotation = 360;
        var background = Go("Background", canvas);
        Go("Figure", background).AddComponent<RawImage>();
        background.AddComponent<ScrollFigure>();
        var adapter = Go("ScreenAdapter").AddComponent<ScreenAdapter>();
        var windowButtons = Go("WindowButtons", canvas);
        Go("MinimizeButton", windowButtons).AddComponent<Button>().onClick.AddListener(adapter.OnClickMinimize);
        Go("AdjustSizeButton", windowButtons).AddComponent<Button>().onClick.AddListener(adapter.OnClickAdjustsize);
        Go("CloseButton", windowButtons).AddComponent<Button>().onClick.AddListener(adapter.OnClickClose);

        // The prefabs, for Resources.Load.
        var manager = Go("PrefabManager");
        manager.tag = "PrefabManager";
        Go("Radio", manager, -3, 1.5f, 10).AddComponent<Collider>().gameObject.layer = LayerMask.NameToLayer("RayHit");
        Go("FirstAidKit", manager, 3, 1.5f, 10).AddComponent<Collider>().gameObject.layer = LayerMask.NameToLayer("RayHit");
        Go("Barrier", manager, 3, 0.5f, 8).AddComponent<Collider>();
        var fireProp = Go("Fire", manager, 0, 1, 14);
        Go("Flame", fireProp).AddComponent<ParticleSystem>();
        Go("Smoke", fireProp, 0, 1, 0).AddComponent<ParticleSystem>();
        Go("AlarmLight", manager, 0, 4, 14).AddComponent<Animator>().SetBool("Flash", true);
        Engine.Register("PrefabManager", manager);
        var soundManager = Go("SoundManager");
        soundManager.AddComponent<AudioSource>();
        Engine.Register("SoundManager", soundManager);
        foreach (var name in new[] { "MissionButton", "StepButton", "BackButton" })
        {
            var button = Go(name);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Engine.Register(name, button);
        }
        var operationTip = Go("OperationTipUI");
        Go("ConfirmButton", operationTip).AddComponent<Button>();
        Go("OperationText", operationTip).AddComponent<Text>();
        Engine.Register("OperationTipUI", operationTip);
        foreach (var name in new[] { "Passenger", "FallingPassenger", "Staff" })
        {
            var actor = Go(name);
            actor.AddComponent<Collider>();
            if (name == "FallingPassenger") actor.AddComponent<Animator>().AddState("Fall", 2, "CancelAnim");
            else actor.AddComponent<Animator>();
            Engine.Register(name, actor);
        }
    }

    private static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static GameObject Hidden(GameObject go)
    {
        go.AddComponent<CanvasGroup>().alpha = 0;
        return go;
    }

    private static void Texted(GameObject parent, string name) => Go(name, parent).AddComponent<Text>();

    private static void Trigger(GameObject go)
    {
        var collider = go.AddComponent<Collider>();
        collider.isTrigger = true;
        collider.size = new Vector3(1, 2, 1);
    }

    // A PathManager whose children are the waypoints, three coordinates each.
    private static PathManager Path(string name, params float[] points)
    {
        var path = Go(name);
        for (var i = 0; i < points.Length; i += 3) Go($"Waypoint{i / 3}", path, points[i], points[i + 1], points[i + 2]);
        return path.AddComponent<PathManager>();
    }

    private static GameObject Walker(GameObject go, PathManager path, float speed)
    {
        var move = go.AddComponent<splineMove>();
        move.pathContainer = path;
        move.speed = speed;
        return go;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scene.Build(args.Contains("test"));
        Engine.Frame(); // the scripts' Start, and what they add starts with the show
        Console.WriteLine(Do("show"));
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                var output = Do(line);
                if (output != "") Console.WriteLine(output);
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e.Message}");
            }
        }
    }

    /// <summary>Runs one typed command and at least one frame; returns what it prints.</summary>
    public static string Do(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        var name = words.Length > 1 ? words[1] : "";
        var seconds = Engine.Step;
        var key = KeyCode.None;
        if ((words[0] == "key" || words[0] == "hold") && !Enum.TryParse(name, out key)) return $"refused: no key {name}";
        // A UI object, by its name or its sprite's.
        var named = Engine.Objects.Where(go => go.transform.root.name == "Canvas"
            && (go.name == name || go.GetComponent<Image>()?.sprite?.name == name)).ToList();
        var shown = named.FirstOrDefault(Engine.Shown);
        var refusal = named.Count > 0 ? $"refused: {name} is hidden" : $"refused: no {name}";
        switch (words[0])
        {
            case "key":
                Engine.Down.Add(key);
                break;
            case "hold":
                Engine.Down.Add(key);
                Engine.Held.Add(key);
                seconds = float.Parse(words[2]);
                break;
            case "click":
                if (shown == null) return refusal;
                Engine.Click(shown);
                break;
            case "pick":
                var target = GameObject.Find(name);
                if (target == null) return $"refused: no {name}";
                Engine.MousePosition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().WorldToScreenPoint(target.transform.position);
                Engine.MouseDown = true;
                break;
            case "type":
                if (shown?.GetComponent<InputField>() == null) return refusal;
                shown.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "choose":
                if (shown?.GetComponent<Dropdown>() == null) return refusal;
                shown.GetComponent<Dropdown>().value = int.Parse(words[2]);
                break;
            case "wait":
                seconds = float.Parse(name);
                break;
            case "show":
                break;
            default:
                return $"refused: no command {words[0]} (key, hold, click, pick, type, choose, wait, show)";
        }
        for (var t = 0f; t < seconds - 1e-4; t += Engine.Step) Engine.Frame();
        Engine.Held.Clear();
        return words[0] == "show" ? Show() : "";
    }

    private static string Show()
    {
        var screen = new StringBuilder($"-- {Time.time:0.00} s\n");
        foreach (var go in Engine.Objects)
        {
            if (go.transform.root.name == "Canvas")
            {
                if (!Engine.Shown(go)) continue;
                if (go.GetComponent<Text>() is Text text && text.text != "") screen.AppendLine($"text {go.name}: {text.text.TrimEnd()}");
                if (go.GetComponent<IPointerClickHandler>() != null) screen.AppendLine($"button {go.name}" + (go.GetComponent<Image>()?.sprite is Sprite sprite ? $" [{sprite.name}]" : ""));
                if (go.GetComponent<InputField>() is InputField field) screen.AppendLine($"field {go.name}: {field.text}");
                if (go.GetComponent<Dropdown>() is Dropdown dropdown)
                    screen.AppendLine($"dropdown {go.name}: " + string.Join(" ", dropdown.options.Select((o, i) => i == dropdown.value ? $"[{o.text}]" : o.text)));
                if (go.GetComponent<RawImage>() is RawImage image) screen.AppendLine($"image {go.name}: uv x {image.uvRect.x:0.000}");
            }
            else if (go.GetComponents<Component>().Any(c => c is Rigidbody || c is Animator || c is ParticleSystem || c is AudioSource
                         || c is splineMove || c is RotationHelper || c is Collider collider && !collider.isTrigger))
            {
                var state = $"{go.name} at {go.transform.position}, angles {go.transform.localEulerAngles}";
                if (go.GetComponent<Animator>() is Animator animator && animator.ToString() != "") state += $", animator {animator}";
                if (go.GetComponent<ParticleSystem>() is ParticleSystem particles) state += particles.isPlaying ? ", particles on" : ", particles stopped";
                if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) state += $", plays {audio.clip.name}";
                screen.AppendLine(state);
            }
        }
        foreach (var label in Engine.Labels.Where(label => label != "")) screen.AppendLine($"label: {label}");
        return screen.ToString().TrimEnd();
    }
}
