/*
 * Runs the playable phase. Each frame it turns two sticks into four-way d-pad values, forwards
 * changes to the two controlled characters, kicks the console tilt and eases on-screen d-pad
 * models. It then advances a fixed-rate tick that drives every logic and view entity. Logic
 * entities sit before view entities in one array, so within a tick logic updates before views read
 * it. NotifyOver stops input and starts a tick countdown that flips NextState to Over. Camera and
 * console shake ramp up toward shakeMax throughout.
 */
using UnityEngine;

public class GameplayStateManager : GameStateManager
{
    /// <summary>
    /// The numeric value of each member indexes DPadDirectionalRotation, so the order matters.
    /// </summary>
    public enum DPad
    {
        Idle, Left, Right, Up, Down
    }

    [Header("Shaking")]
    public Shaker cameraHolder;
    public float shakeMax = 0.01f;

    public Shaker consoleHolder;
    public Tilter consoleTilter;

    public GameObject logicSceneRoot;
    public GameObject viewRoot;
    public ControlledEntity[] characters;

    /// <summary>
    /// Indexed by player 0 or 1; these name the input axes CheckInputs reads.
    /// </summary>
    private static readonly string[] HorizontalAxisName = new string[]
        {
            "HorizontalLeft",
            "HorizontalRight",
        };
    private static readonly string[] VerticalAxisName = new string[]
        {
            "VerticalLeft",
            "VerticalRight",
        };
    /// <summary>
    /// Per-player tilt impulse, leaning opposite ways around z for the two sides.
    /// </summary>
    private static readonly Vector3[] RotationShake = new Vector3[]
        {
            new Vector3(0, 0, 0.02f),
            new Vector3(0, 0, -0.02f),
        };
    private static readonly Vector3[] PositionShake = new Vector3[]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
        };
    /// <summary>
    /// Euler tilt of a d-pad model for each DPad value in enum order; for example Up (3) tips -5
    /// degrees about x.
    /// </summary>
    private static readonly Vector3[] DPadDirectionalRotation = new Vector3[]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, 5, 0),
            new Vector3(0, -5, 0),
            new Vector3(-5, 0, 0),
            new Vector3(5, 0, 0)
        };

    //Visual indicators
    [Header("Visual indicators")]
    public Transform[] dpadModels;
    public GameObject message;

    //Entities
    [Header("Entities")]
    public float updateRate = 30;

    private GameEntity[] allEntities;
    private int tickID;
    private float updateAccum;
    /// <summary>
    /// Current direction per player, compared each frame to detect a change.
    /// </summary>
    private DPad[] characterInputs = new DPad[2];
    /// <summary>
    /// MinValue makes the first press count as long after any earlier one, giving the weakest
    /// shake, 0.5.
    /// </summary>
    private float[] lastInputTime = new float[] { float.MinValue, float.MinValue };
    /// <summary>
    /// Authored rest rotation of each d-pad model, captured in Initialize so the press tilt is
    /// applied on top of it.
    /// </summary>
    private Quaternion[] dpadResting = new Quaternion[2];
    private Vector3[] dpadPressure = new Vector3[2];

    //State
    private bool running;
    /// <summary>
    /// Ticks left before switching to Over; zero means no switch is pending.
    /// </summary>
    private int switchCountdown;
    private bool switchToOver;

    //Properties
    public override GameState State
    {
        get { return GameState.Gameplay; }
    }
    public override GameState NextState
    {
        get { return switchToOver ? GameState.Over : GameState.Gameplay; }
    }

    protected override void Initialize()
    {
        //Authoring
        for (int n = 0; n < 2; ++n) dpadResting[n] = dpadModels[n].localRotation;

        //Reset everything
        GameEntity[] logicEntities = logicSceneRoot.GetComponentsInChildren<GameEntity>();
        GameEntity[] viewEntities = viewRoot.GetComponentsInChildren<GameEntity>();
        // Logic entities are copied first so that in every tick they run before the views that
        // display them.
        allEntities = new GameEntity[logicEntities.Length + viewEntities.Length];
        System.Array.Copy(logicEntities, allEntities, logicEntities.Length);
        System.Array.Copy(viewEntities, 0, allEntities, logicEntities.Length, viewEntities.Length);
    }

    //State machine
    public override void StateLateUpdate()
    {
    }

    /// <summary>
    /// Resets the tick clock and initializes every entity. Each entity is ticked once with 0, so
    /// views show a valid frame before the first fixed tick.
    /// </summary>
    public override void StateStart()
    {
        tickID = 0;
        updateAccum = 0.0f;

        //Initialize different aspects to appropriate state
        for (int n = 0; n < allEntities.Length; ++n)
        {
            allEntities[n].Initialize(GMgr, this);
            allEntities[n].Tick(0);
        }

        if(message != null)
        {
            message.SetActive(true);
        }

        // Clears an end flag left by a previous round and lets input through again.
        switchToOver = false;
        running = true;
    }

    public override void StateStop()
    {
        if (message != null)
        {
            message.SetActive(false);
        }
    }

    public override void StateUpdate()
    {
        // Shake grows by half of shakeMax per second, so from zero it reaches full strength in
        // about two seconds.
        if (cameraHolder.shakeStrength < shakeMax) cameraHolder.shakeStrength = Mathf.Min(cameraHolder.shakeStrength + Time.deltaTime * shakeMax * 0.5f, shakeMax);
        if (consoleHolder.shakeStrength < shakeMax) consoleHolder.shakeStrength = Mathf.Min(consoleHolder.shakeStrength + Time.deltaTime * shakeMax * 0.5f, shakeMax);

        //Handle input
        if (running)
        {
            for (int n = 0; n < 2; ++n)
            {
                float lastInput = lastInputTime[n];
                // Only a change of direction reaches the character, and that includes release back
                // to Idle.
                if (CheckInputs(n))
                {
                    if (characterInputs[n] != DPad.Idle)
                    {
                        //Shake things!
                        float sinceLastInput = GameTimeElapsed - lastInput;
                        // Quick presses shake harder: a 0.1 s gap gives 0.5 + 0.4 = 0.9, any gap
                        // of 0.5 s or more gives 0.5, and the top is 1.0.
                        float shakeMult = 0.5f + Mathf.Clamp01(0.5f - sinceLastInput);

                        consoleTilter.Tilt(PositionShake[n] * shakeMult, (RotationShake[n] + Random.insideUnitSphere * 0.01f) * shakeMult);
                    }
                    characters[n].HandleInput(characterInputs[n]);
                }

                // Eases the model toward the tilt for the pressed direction, at rate 100 on press
                // and 25 on release. Lerp clamps its factor, so at 60 fps (100 × 0.0167 > 1) a
                // press snaps at once.
                dpadPressure[n] = Vector3.Lerp(dpadPressure[n], DPadDirectionalRotation[(int)characterInputs[n]], (characterInputs[n] != DPad.Idle ? 100 : 25) * Time.deltaTime);
                dpadModels[n].localRotation = dpadResting[n] * Quaternion.Euler(dpadPressure[n]);
            }
        }

        //Update accumulate
        updateAccum += Time.deltaTime;
        // Fixed-step accumulator. At updateRate 30 a step is about 0.033 s, so a 0.07 s frame runs
        // two ticks and carries about 0.003 s. Ticks keep running after NotifyOver, so entities
        // still animate during the countdown.
        while (updateAccum > 1.0f / updateRate)
        {
            updateAccum -= 1.0f / updateRate;
            ++tickID;

            for (int n = 0; n < allEntities.Length; ++n)
            {
                allEntities[n].Tick(tickID);
            }

            // Counting in ticks ties the switch delay to game time rather than to frames.
            if (switchCountdown > 0)
            {
                --switchCountdown;
                if (switchCountdown == 0)
                    switchToOver = true;
            }
        }
    }

    /// <summary>
    /// Stops input at once and schedules the switch. A waitTicks of 0 or less still waits one tick,
    /// because the switch only fires when the countdown steps from a positive value to zero.
    /// </summary>
    public void NotifyOver(int waitTicks)
    {
        GMgr.VLog(this, "Notified about game being over, switch after " + waitTicks + " ticks");
        running = false;
        switchCountdown = Mathf.Max(1, waitTicks);
    }

    /// <summary>
    /// Reduces player p's two axes to one DPad value and stamps its time. Returns true only when
    /// that value differs from the stored one.
    /// </summary>
    private bool CheckInputs(int p)
    {
        DPad lastInput = characterInputs[p];

        DPad input = DPad.Idle;
        Vector2 raw = new Vector2(Input.GetAxis(HorizontalAxisName[p]), Input.GetAxis(VerticalAxisName[p]));
        // A dot product with a unit axis is the component along it, so a direction needs more than
        // 0.5 on that axis. Vertical is tested first, so a diagonal like (0.7, 0.7) reads as Up.
        if(Vector2.Dot(raw, Vector2.up) > 0.5f)
        {
            input = DPad.Up;
        }
        else if (Vector2.Dot(raw, Vector2.down) > 0.5f)
        {
            input = DPad.Down;
        }
        else if(Vector2.Dot(raw, Vector2.left) > 0.5f)
        {
            input = DPad.Left;
        }
        else if (Vector2.Dot(raw, Vector2.right) > 0.5f)
        {
            input = DPad.Right;
        }

        if(lastInput != input)
        {
            characterInputs[p] = input;
            lastInputTime[p] = GameTimeElapsed;
            return true;
        }

        return false;
    }
}
