// The engine's part, done in code: the scenes that the scene files would hold, built with the
// objects each script's fields need. No art is included; every object is a plain placeholder.
using System.Collections.Generic;
using CinemaDirector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class ExampleScenes
{
    /// <summary>
    /// These are the build indices that Register binds. Program passes LevelIndex to
    /// Application.LoadLevel.
    /// </summary>
    public const int MenuIndex = 0, LevelIndex = 1;

    /// <summary>Registers scene 0 (main menu), scene 1 (a level whose vehicles are the given
    /// controller numbers, 0 bulldozer then 6 dump truck by default) and the level's environment
    /// scene, which its GameControllerScript loads additively.</summary>
    public static void Register(params int[] controllersNumbers)
    {
        // Register() with no arguments gives an empty array, never null, so the default pair
        // applies. The first number in the list is the vehicle that Level makes active.
        if (controllersNumbers.Length == 0) controllersNumbers = new[] { 0, 6 };
        // Scene 0 holds only the menu script. Program.Show tells that the menu is loaded by
        // finding this component.
        EngineHost.AddScene(MenuIndex, "MainMenu", () => new GameObject("Main Menu").AddComponent<mainMenuController>());
        EngineHost.AddScene(LevelIndex, "Level", () => Level(controllersNumbers));
        EngineHost.AddScene(2, "AirPortConstruction_orignal", () => new GameObject("Airport Environment"));
    }

    /// <summary>
    /// Parents first, then sets the flag, so an inactive child of an active parent still reports
    /// activeSelf false. A null parent leaves the object at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the component, not its object, which is why call sites reach for .gameObject or
    /// .transform. The new object gets the given name and active flag.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Names are numbered from 0, so Many("Star", 3, ...) gives Star 0, Star 1 and Star 2, all
    /// under one parent with one active flag.
    /// </summary>
    static GameObject[] Many(string name, int count, Transform parent, bool active)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Make(name + " " + i, parent, active);
        return list;
    }

    /// <summary>
    /// Only the first listed vehicle starts active. The body is kinematic and the car controller is
    /// disabled, so the car neither falls nor drives by itself.
    /// </summary>
    static GameObject Vehicle(int number, bool first)
    {
        GameObject car = Make("Vehicle " + number, null, first);
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<RCC_CarControllerV3>().enabled = false;
        // Camera distance grows with the number: vehicle 0 gets 8 and vehicle 6 gets 14. Height is
        // 3 for every vehicle.
        car.AddComponent<RCC_CameraConfig>().distance = 8 + number;
        car.GetComponent<RCC_CameraConfig>().height = 3;
        LightController lights = car.AddComponent<LightController>();
        lights.leftIndicator = Make("Left Indicator", car.transform, false);
        lights.rightIndicator = Make("Right Indicator", car.transform, false);
        lights.frontLights = Make("Front Lights", car.transform, false);
        // All five sounds are separate AudioSources on the car object itself, and none of them is
        // given a clip.
        lights.reverseSound = car.AddComponent<AudioSource>();
        lights.brakeSound = car.AddComponent<AudioSource>();
        lights.wiperSound = car.AddComponent<AudioSource>();
        lights.hornSound = car.AddComponent<AudioSource>();
        lights.radioChatter = car.AddComponent<AudioSource>();
        return car;
    }

    /// <summary>
    /// A part gets a gravity-free body and its own material, so it keeps its place under its parent
    /// instead of dropping.
    /// </summary>
    static GameObject Part(string name, Transform parent, Material material)
    {
        GameObject part = Make(name, parent);
        part.AddComponent<Rigidbody>().useGravity = false;
        part.AddComponent<MeshRenderer>().material = material;
        return part;
    }

    /// <summary>The controller script object of a vehicle number, off until its turn.</summary>
    static GameObject ControllerScript(int number, GameObject car)
    {
        // Only vehicle 5's holder starts active; its script is disabled further down instead.
        // Numbers other than 0, 5 and 6 get an empty holder.
        GameObject holder = Make("Controller Script " + number, null, number == 5);
        if (number == 0)
        {
            bullDozerController dozer = holder.AddComponent<bullDozerController>();
            dozer.player = car;
            // The cup is a child of the arm, so it follows the arm's rotation. Arm, cup and
            // toBeChangeWith each get a separate material.
            dozer.bullDozerArm = Part("BullDozer Arm", car.transform, new Material("Arm"));
            dozer.bullDozerCup = Part("BullDozer Cup", dozer.bullDozerArm.transform, new Material("Cup"));
            dozer.bullDozerArmTorqueValue = 10;
            dozer.bullDozerCupTorqueValue = 10;
            dozer.toBeChangeWith = new Material("Highlight");
        }
        else if (number == 6)
        {
            dumpTruckControllerScript dumper = holder.AddComponent<dumpTruckControllerScript>();
            dumper.truckPlatform = Make("Truck Platform", car.transform);
            // The door hangs under the platform, which hangs under the car.
            dumper.truckPlatformDoor = Make("Truck Platform Door", dumper.truckPlatform.transform);
        }
        else if (number == 5)
        {
            // The mixer's script lies on its drum; its object stays on and only the script is
            // switched.
            holder.transform.parent = car.transform;
            mixerControllerScript mixer = holder.AddComponent<mixerControllerScript>();
            mixer.enabled = false;
            holder.GetComponent<Rigidbody>().useGravity = false;
            // The mixer's wheel and UI objects sit at the scene root, not under the canvas.
            mixer.steeringWheel = Make("Mixer Wheel", null, false);
            mixer.steeringWheel.AddComponent<Rigidbody>().useGravity = false;
            mixer.mixerRPMSlider = Make<Slider>("RPM Slider");
            mixer.progressImageParent = Make("Mixer Progress", null, false);
            mixer.mixerProgressImage = Make<Image>("Mixer Progress Image", mixer.progressImageParent.transform);
            mixer.rccControls = Make("RCC Controls", null, false);
            mixer.topMenu = Make("Top Menu", null, false);
        }
        return holder;
    }

    /// <summary>A level: GameControllerScript with every object its fields need.</summary>
    public static GameControllerScript Level(int[] controllersNumbers)
    {
        GameControllerScript gc = Make<GameControllerScript>("Game Controller");
        gc.adcaller = Make<AdsManager>("Ads Manager");
        // A fresh GameEvent for each build, so its listener list starts empty and nothing
        // registered by an earlier level is raised.
        gc._LoadingEvent = ScriptableObject.CreateInstance<GameEvent>();

        gc.starsLevelClearCanvas = Make("Stars").transform;
        // The return value is not kept, so the three inactive stars can be reached only as
        // children of Stars.
        Many("Star", 3, gc.starsLevelClearCanvas, false);

        // The camera object starts inactive, with its orbit Camera as a child.
        RCC_Camera rccCamera = Make<RCC_Camera>("RCC Camera", null, false);
        rccCamera.orbitCamera = Make<Camera>("Orbit Camera", rccCamera.transform);
        gc.cameraObj = rccCamera.gameObject;
        gc.firstObjectiveMinimap = Make("First Objective");
        gc.firstObjectiveMinimap.AddComponent<bl_MiniMapItem>().enabled = false;

        Transform canvas = Make("Canvas").transform;
        string[] controlNames = { "Engine ON/OFF", "Pause", "Lights", "Horn", "Camera", "RCC Controls", "Indicators", "Steering", "Info Button", "MiniMap" };
        gc.controls = new GameObject[controlNames.Length];
        // Order matters here: index 8 is Info Button and index 9 is MiniMap, which the next lines
        // use. engineButton 0 is the index of Engine ON/OFF.
        for (int i = 0; i < controlNames.Length; i++) gc.controls[i] = Make(controlNames[i], canvas, false);
        gc.engineButton = 0;
        // The info button's children are made in a fixed order: toggle, arrow, label, tint.
        Transform info = gc.controls[8].transform;
        Make<Button>("Info Toggle", info);
        Make("Info Arrow", info);
        Make("Info Label", info);
        Make<Image>("Info Tint", info);
        gc.controls[9].tag = "MiniMap";
        Make<bl_MiniMap>("MiniMap Camera", gc.controls[9].transform);

        // In this order: the warning starts off, while the warning text, objective and intro start
        // on.
        gc.objectiveElements = new[] { Make("Warning", canvas, false), Make<Text>("Warning Text", canvas).gameObject, Make("Objective", canvas), Make("Intro", canvas) };
        gc.pauseDialogue = Make("Pause Dialogue", canvas, false);
        gc.controlDialogue = Make("Control Dialogue", canvas, false);
        gc.levelClearDialogue = Make("Level Clear Dialogue", canvas, false);
        gc.gameOverDialogue = Make("Game Over Dialogue", canvas, false);
        gc.levelClearScore = Make<Text>("Level Clear Score", gc.levelClearDialogue.transform);
        gc.gameOverScore = Make<Text>("Game Over Score", gc.gameOverDialogue.transform);
        gc.vehicleSpeedText = Make<Text>("Speed", canvas);
        gc.cameraNameText = Make("Camera Name", canvas, false);
        gc.fadeInOutImage = Make("Fade", canvas, false);
        gc.loadingScreen = Make("Loading Screen", canvas);
        gc.loadingInfoPanel = Make("Loading Info", gc.loadingScreen.transform);
        gc.loadingImage = Make<Image>("Loading Bar", gc.loadingScreen.transform);
        // The loading bar starts empty.
        gc.loadingImage.fillAmount = 0;
        gc.loadingPlayButton = Make("Loading Play", gc.loadingScreen.transform, false);

        gc.bgMusic = Make<AudioSource>("Music");
        gc.winningSound = new AudioClip();
        // The two sound icons start active. The three steering images and the nine controller
        // images start inactive, and the nine sit under their own inactive parent.
        gc.soundSettingPauseMenu = Many("Sound Icon", 2, gc.pauseDialogue.transform, true);
        gc.rccControlsPauseMenu = Many("Steering Image", 3, gc.pauseDialogue.transform, false);
        Transform images = Make("Controller Images", gc.pauseDialogue.transform, false).transform;
        gc.controllerImagesPauseMenu = Many("Controller Image", 9, images, false);

        // The vehicle arrays are indexed by vehicle number, not by list position, so they need at
        // least 7 slots, or n + 1 for any n of 7 or more. With the default {0, 6} the length is 7,
        // only slots 0 and 6 are filled and the rest stay null; {0, 9} gives 10.
        int count = 7;
        foreach (int n in controllersNumbers) if (n >= count) count = n + 1;
        gc.controllers = new GameObject[count];
        gc.controllersScripts = new GameObject[count];
        gc.controllerPanels = new GameObject[count];
        gc.summaryPanels = new GameObject[count];
        Transform panels = Make("Controller Panels", canvas).transform;
        foreach (int n in controllersNumbers)
        {
            // Comparing with controllersNumbers[0] activates only the first listed car. If a
            // number is listed twice, a second car and holder are built and overwrite its slot.
            gc.controllers[n] = Vehicle(n, n == controllersNumbers[0]);
            gc.controllersScripts[n] = ControllerScript(n, gc.controllers[n]);
            gc.controllerPanels[n] = Make("Controller Panel " + n, panels, false);
            gc.summaryPanels[n] = Make("Summary Panel " + n, canvas, false);
        }
        gc.controllersNumbers = controllersNumbers;

        gc.infoPanel = Make("Info Panel", canvas, false);
        gc.infoPanel.AddComponent<DOTweenAnimation>();
        // Task arrays are indexed by list position, unlike the vehicle arrays. With the default
        // list, task 0 is vehicle 0 and task 1 is vehicle 6.
        gc.taskinfo = new string[controllersNumbers.Length];
        var tasks = new List<GameObject>();
        var incomplete = new List<GameObject>();
        var texts = new List<Text>();
        var skips = new List<GameObject>();
        for (int i = 0; i < controllersNumbers.Length; i++)
        {
            // For example, the second entry of the default list gives "Task 2: vehicle 6".
            gc.taskinfo[i] = "Task " + (i + 1) + ": vehicle " + controllersNumbers[i];
            GameObject task = Make("Task " + i, gc.infoPanel.transform, false);
            // Each task holds a Status child with an Incomplete marker inside it, plus a Text and
            // an inactive Skip Button.
            incomplete.Add(Make("Incomplete", Make("Status", task.transform).transform));
            texts.Add(Make<Text>("Task Text", task.transform));
            skips.Add(Make("Skip Button", task.transform, false));
            tasks.Add(task);
        }
        gc.infoPanelObjects.tasks = tasks.ToArray();
        gc.infoPanelObjects.gameIncompleteImages = incomplete.ToArray();
        gc.infoPanelObjects.infoText = texts.ToArray();
        gc.infoPanelObjects.skipTaskButton = skips.ToArray();

        gc.mixerAndWheelBarrowCamera = Make("Mixer And WheelBarrow Camera", null, false);
        gc.mixerAndWheelBarrowCamera.AddComponent<SmoothFollow>();
        gc.mixerCameraTransform = Make("Mixer Camera Point");
        // The point has no parent, so (2, 3, -4) is a world position.
        gc.mixerCameraTransform.transform.position = new Vector3(2, 3, -4);
        gc.cameraButton = Make("Camera Button", canvas, false);
        gc.mixerSteeringWheel = Make("Mixer Steering Wheel", canvas, false);
        gc.vehicleSelectionPanel = Make("Vehicle Selection", canvas, false);

        // The cutscene and both trucks sit at the root. The trucks are kinematic and gravity-free,
        // so they stay where they are made.
        gc.heavyTruckCutscene = Make<Cutscene>("Heavy Truck Cutscene");
        gc.mainTruck = Make<Rigidbody>("Main Truck");
        gc.trailerTruck = Make<Rigidbody>("Trailer Truck");
        gc.mainTruck.isKinematic = gc.trailerTruck.isKinematic = true;
        gc.mainTruck.useGravity = gc.trailerTruck.useGravity = false;
        return gc;
    }
}
