/*
 * Builds the game's whole object tree in code, wires each component's references as a scene would,
 * and then drives it like the engine's player loop. The constructor only creates and links
 * objects. Begin collects every MonoBehaviour under the roots and sends Awake, then Start. Frame
 * advances the stub clock, runs FixedUpdate as often as the accumulated time allows, then runs
 * Update and LateUpdate. Wait, Press and Push feed the stubs' static Input between frames, and Lit
 * and Show read the result back from the colours of the LCD segments. Begin has to run once before
 * any frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does the Unity engine's part on the stand-in of stubs/: builds the scene in code as the scene
/// would hold it, calls Awake and Start, then runs frames of 1/60 s with the keys and d-pads fed in.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Length of one simulated frame, at 60 frames a second; Frame and Wait use it unless given
    /// another length.
    /// </summary>
    public const float FrameTime = 1.0f / 60.0f;

    public readonly GameManager Manager;
    public readonly GameplayStateManager Gameplay;
    public readonly GameObject PreIntroMessage, GameplayMessage, OverMessage;
    public readonly Shaker CameraShaker, ConsoleShaker;
    public readonly PostProcessLayer PostProcess;
    public readonly ScoreMonitor Score;
    public readonly GuestScheduler Scheduler;
    public readonly Guest[] Guests = new Guest[3];
    public readonly Cook[] Cooks = new Cook[3];
    public readonly OrderLine OrderLine;
    public readonly FoodLine FoodLine;
    public readonly KitchenClerk Kitchen;
    public readonly HallClerk Hall;
    public readonly LCDController Lcd;
    public readonly Text ScoreText;

    /// <summary>
    /// Every top-level object, in creation order; Begin walks them in this order, so this order
    /// fixes the order in which behaviours receive each message.
    /// </summary>
    private readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Filled by Begin with each root's components before its children's, depth first, root after
    /// root.
    /// </summary>
    private readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    /// <summary>
    /// For each message name, the bound methods found on the first Send of that name. The list is
    /// never rebuilt, so it reflects only the behaviours known at that moment.
    /// </summary>
    private readonly Dictionary<string, List<KeyValuePair<MonoBehaviour, Action>>> messages =
        new Dictionary<string, List<KeyValuePair<MonoBehaviour, Action>>>();
    /// <summary>
    /// Seconds carried over from earlier frames that have not yet been spent on a FixedUpdate step.
    /// </summary>
    private float fixedTime;

    public GameScene()
    {
        // Input and Application in the stubs are static, so when several scenes are built in one
        // process, held axes, pressed keys or a Quit request from an earlier scene would otherwise
        // carry into this one.
        Input.ResetInputAxes();
        Application.QuitRequested = false;

        // The game manager and its states
        GameObject managerObject = Root("GameManager");
        Manager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<LoadingStateManager>();
        PreIntroStateManager preIntro = managerObject.AddComponent<PreIntroStateManager>();
        managerObject.AddComponent<IntroStateManager>();
        Gameplay = managerObject.AddComponent<GameplayStateManager>();
        OverStateManager over = managerObject.AddComponent<OverStateManager>();
        managerObject.AddComponent<ExitingStateManager>();
        Manager.introAnimator = Root("Intro").AddComponent<Animator>();
        preIntro.message = PreIntroMessage = Message("PreIntroMessage");
        Gameplay.message = GameplayMessage = Message("GameplayMessage");
        over.message = OverMessage = Message("OverMessage");

        // The camera, and the console with its d-pads
        GameObject cameraObject = Root("CameraHolder");
        Gameplay.cameraHolder = CameraShaker = cameraObject.AddComponent<Shaker>();
        PostProcess = cameraObject.AddComponent<PostProcessLayer>();
        cameraObject.AddComponent<PostProcessToggler>();
        GameObject consoleObject = Root("ConsoleHolder");
        Gameplay.consoleHolder = ConsoleShaker = consoleObject.AddComponent<Shaker>();
        Gameplay.consoleTilter = Child(consoleObject, "Console").AddComponent<Tilter>();
        // Index 0 is the left d-pad and 1 the right, matching the player numbers in Push.
        Gameplay.dpadModels = new Transform[]
        {
            Child(Gameplay.consoleTilter.gameObject, "DPadLeft").transform,
            Child(Gameplay.consoleTilter.gameObject, "DPadRight").transform,
        };

        // The logic, in the order it ticks
        GameObject logic = Gameplay.logicSceneRoot = Root("Logic");
        Score = Child(logic, "ScoreMonitor").AddComponent<ScoreMonitor>();
        Scheduler = Child(logic, "GuestScheduler").AddComponent<GuestScheduler>();
        for (int n = 0; n < Guests.Length; ++n)
        {
            Guests[n] = Child(logic, "Guest" + (n + 1)).AddComponent<Guest>();
            Guests[n].scoreMonitor = Score;
        }
        // Cook n gets the nth specialty, so Cooks[0] is the meat cook; the tests pick a cook by
        // the numeric value of the wanted FoodType.
        FoodType[] specialties = { FoodType.Meat, FoodType.Fish, FoodType.Cake };
        for (int n = 0; n < Cooks.Length; ++n)
        {
            Cooks[n] = Child(logic, "Cook" + (n + 1)).AddComponent<Cook>();
            Cooks[n].specialty = specialties[n];
        }
        OrderLine = Child(logic, "OrderLine").AddComponent<OrderLine>();
        FoodLine = Child(logic, "FoodLine").AddComponent<FoodLine>();
        Kitchen = Child(logic, "KitchenClerk").AddComponent<KitchenClerk>();
        // The clerks and the scheduler share the same arrays and line objects, so a change made
        // through one of them is seen by all the others.
        Kitchen.cooks = Cooks;
        Kitchen.orderLine = OrderLine;
        Kitchen.foodLine = FoodLine;
        Hall = Child(logic, "HallClerk").AddComponent<HallClerk>();
        Hall.guests = Guests;
        Hall.orderLine = OrderLine;
        Hall.foodLine = FoodLine;
        Scheduler.guests = Guests;
        Scheduler.cooks = Cooks;
        Scheduler.orderLine = OrderLine;
        Scheduler.foodLine = FoodLine;
        Scheduler.kitchenClerk = Kitchen;
        Scheduler.hallClerk = Hall;
        // The kitchen lies left of the lines: the left d-pad moves the kitchen clerk.
        Gameplay.characters = new ControlledEntity[] { Kitchen, Hall };

        // The views under the LCD
        GameObject view = Gameplay.viewRoot = Root("View");
        Lcd = view.AddComponent<LCDController>();
        over.lcds = new LCDController[] { Lcd };
        for (int n = 0; n < Cooks.Length; ++n)
            View<CookView>(view, "Cook" + (n + 1), 0).cook = Cooks[n];
        for (int n = 0; n < Guests.Length; ++n)
            View<GuestView>(view, "Guest" + (n + 1), 0).guest = Guests[n];
        // Rows per column x of each clerk's grid. The kitchen clerk has rows 0..2 in columns 0 and
        // 1 and rows 0..1 in column 2, and the hall clerk has the mirror image, so each gets eight
        // cells. The outer loop runs over kitchenColumns for both grids, so the two arrays must
        // have the same length.
        int[] kitchenColumns = { 3, 3, 2 }, hallColumns = { 2, 3, 3 };
        for (int x = 0; x < kitchenColumns.Length; ++x)
        {
            for (int y = 0; y < kitchenColumns[x]; ++y)
            {
                // A cell is named by its column and row, for example KitchenClerk[2,1], and it is
                // given those coordinates.
                KitchenClerkView cell = View<KitchenClerkView>(view, "KitchenClerk[" + x + "," + y + "]", 0);
                cell.clerk = Kitchen;
                cell.posX = x;
                cell.posY = y;
            }
            for (int y = 0; y < hallColumns[x]; ++y)
            {
                HallClerkView cell = View<HallClerkView>(view, "HallClerk[" + x + "," + y + "]", 0);
                cell.clerk = Hall;
                cell.posX = x;
                cell.posY = y;
            }
        }
        // Count 3 gives any Image[] field of the lives view three segments; views without such a
        // field ignore count.
        View<LivesView>(view, "Lives", 3).scoreMonitor = Score;
        ScoreView scoreView = View<ScoreView>(view, "Score", 0);
        scoreView.scoreMonitor = Score;
        // scoreDisplay is the Text segment that View has just created, named Score.scoreDisplay.
        // Its text is empty until set here, so Show reports "0" until the score view writes a new
        // value.
        ScoreText = scoreView.scoreDisplay;
        ScoreText.text = "0";
        // Each track gets one image segment per step of its line. The order line goes into the
        // same foodLine field as the food line, so one view type draws both.
        View<TrackView>(view, "OrderTrack", OrderLine.steps).foodLine = OrderLine;
        View<TrackView>(view, "FoodTrack", FoodLine.steps).foodLine = FoodLine;
    }

    /// <summary>Calls Awake on every behaviour, then Start on each enabled one.</summary>
    public void Begin()
    {
        // Behaviours are gathered only here and not as components are added, so everything must be
        // built before Begin; calling Begin twice would list each behaviour twice.
        foreach (GameObject root in roots)
            behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
        // Awake reaches disabled behaviours too, and Start only enabled ones. If Frame ran before
        // Begin, its messages would be cached with an empty behaviour list and would never reach
        // anyone.
        Send("Awake", true);
        Send("Start", false);
    }

    /// <summary>One frame: FixedUpdate at its step, then Update and LateUpdate; keys go up after it.</summary>
    public void Frame(float seconds = FrameTime)
    {
        Time.Advance(seconds);
        // This is a fixed-step accumulator. With the stub's default fixedDeltaTime of 0.02 s and
        // frames of 1/60 s, the first frame holds 0.0167 s and runs no FixedUpdate. The second
        // reaches 0.0333 s, runs one and leaves 0.0133 s. Over six frames (0.1 s), five
        // FixedUpdates run. A long frame runs several in a row.
        for (fixedTime += seconds; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            Send("FixedUpdate", false);
        Send("Update", false);
        Send("LateUpdate", false);
        // Keys are cleared after the frame, so a press is seen for exactly one frame, while axes
        // keep their value until set again.
        Input.ClearKeys();
    }

    /// <summary>
    /// Runs the given number of default-length frames; zero or a negative count runs none.
    /// </summary>
    public void Wait(int frames)
    {
        for (int n = 0; n < frames; ++n)
            Frame();
    }

    /// <summary>The key goes down for one frame.</summary>
    public void Press(KeyCode key)
    {
        // The key is set before the frame, so GetKeyDown reports it during that frame's updates
        // only.
        Input.SetKeyDown(key);
        Frame();
    }

    /// <summary>Player 0's (left) or 1's (right) d-pad held for two frames, then released for two, so
    /// that each push spans a game tick.</summary>
    public void Push(int player, GameplayStateManager.DPad direction)
    {
        // Any player other than 0 uses the right d-pad. Each axis gets -1, 0 or 1: Left gives
        // horizontal -1 and vertical 0, Up gives horizontal 0 and vertical 1, and Idle gives 0 on
        // both.
        string side = player == 0 ? "Left" : "Right";
        Input.SetAxis("Horizontal" + side, direction == GameplayStateManager.DPad.Left ? -1 : direction == GameplayStateManager.DPad.Right ? 1 : 0);
        Input.SetAxis("Vertical" + side, direction == GameplayStateManager.DPad.Down ? -1 : direction == GameplayStateManager.DPad.Up ? 1 : 0);
        Wait(2);
        // Zeroing both axes for two more frames lets the game see the d-pad released, so the next
        // push counts as a new one.
        Input.SetAxis("Horizontal" + side, 0);
        Input.SetAxis("Vertical" + side, 0);
        Wait(2);
    }

    /// <summary>Names of the LCD segments whose colour is now nearer onColor than offColor.</summary>
    public List<string> Lit()
    {
        List<string> lit = new List<string>();
        // Visits every Graphic under the LCD's object in depth-first order; a segment exactly as
        // far from both colours counts as unlit.
        foreach (Graphic segment in Lcd.GetComponentsInChildren<Graphic>())
            if (Distance(segment.color, Lcd.onColor) < Distance(segment.color, Lcd.offColor))
                lit.Add(segment.name);
        return lit;
    }

    public string Show()
    {
        // Joins the manager's state, the score text and the lit segment names, separated by
        // spaces.
        return Manager.State + " score " + ScoreText.text + " lit " + string.Join(" ", Lit());
    }

    private static float Distance(Color a, Color b)
    {
        // Sum of the absolute channel differences, alpha included; it is only used to compare
        // which of two colours is nearer.
        return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a);
    }

    /// <summary>
    /// Looks up the cached call list, building it with Find on first use, and calls each entry in
    /// behaviour order. Unless disabledToo is set, a behaviour whose enabled flag is false is
    /// skipped; the flag is read at call time, so enabling a behaviour later takes effect.
    /// </summary>
    private void Send(string message, bool disabledToo)
    {
        List<KeyValuePair<MonoBehaviour, Action>> calls;
        if (!messages.TryGetValue(message, out calls))
            messages[message] = calls = Find(message);
        foreach (KeyValuePair<MonoBehaviour, Action> call in calls)
            if (disabledToo || call.Key.enabled)
                call.Value();
    }

    /// <summary>Each behaviour's method of that name, as the engine finds it, private ones too.</summary>
    private List<KeyValuePair<MonoBehaviour, Action>> Find(string message)
    {
        List<KeyValuePair<MonoBehaviour, Action>> calls = new List<KeyValuePair<MonoBehaviour, Action>>();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Walks from the behaviour's own type up to, but not including, MonoBehaviour. Because
            // of DeclaredOnly and the break, the most derived declaration is bound and a
            // base-class method of the same name is not also called. Only parameterless methods
            // match, and a match must return void, since binding it to Action otherwise throws.
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    calls.Add(new KeyValuePair<MonoBehaviour, Action>(behaviour, (Action)method.CreateDelegate(typeof(Action), behaviour)));
                    break;
                }
            }
        }
        return calls;
    }

    private GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // Only objects registered here, and their children, are found by Begin.
        roots.Add(root);
        return root;
    }

    private GameObject Message(string name)
    {
        GameObject message = Root(name);
        // In the stubs the inactive flag is only recorded; Begin would still collect behaviours
        // below such an object, because the stub's GetComponentsInChildren does not check
        // activeSelf.
        message.SetActive(false);
        return message;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>A view under the LCD with a blank segment on the "LCD" layer for each of its
    /// image and text fields, named by view and field; image arrays get count segments.</summary>
    private static T View<T>(GameObject lcd, string name, int count) where T : EntityView, new()
    {
        GameObject viewObject = Child(lcd, name);
        T view = viewObject.AddComponent<T>();
        // GetFields returns public fields only, so non-public fields get no segment. An Image or
        // Text field gets one segment named view.field, for example Score.scoreDisplay. An Image[]
        // field gets count segments named view.field[n]. Fields of other types are left as they
        // are.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Image))
                field.SetValue(view, Segment<Image>(viewObject, name + "." + field.Name));
            else if (field.FieldType == typeof(Text))
                field.SetValue(view, Segment<Text>(viewObject, name + "." + field.Name));
            else if (field.FieldType == typeof(Image[]))
            {
                Image[] images = new Image[count];
                for (int n = 0; n < count; ++n)
                    images[n] = Segment<Image>(viewObject, name + "." + field.Name + "[" + n + "]");
                field.SetValue(view, images);
            }
        }
        return view;
    }

    private static T Segment<T>(GameObject view, string name) where T : Graphic, new()
    {
        GameObject segment = Child(view, name);
        // The stub maps the LCD layer name to 8.
        segment.layer = LayerMask.NameToLayer("LCD");
        return segment.AddComponent<T>();
    }
}
