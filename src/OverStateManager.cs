/*
 * Game-over state. It shows a message and blinks every listed LCD by toggling OverrideOff every 8
 * ticks. When Space is pressed it restores the LCDs and reports Gameplay as the next state.
 */
using UnityEngine;

public class OverStateManager : GameStateManager
{
    public LCDController[] lcds;
    public GameObject message;

    [Header("Visuals")]
    public float updateRate = 30;

    private int tickID;
    private float updateAccum;

    //State
    private bool switched;

    //Properties
    public override GameState State
    {
        get { return GameState.Over; }
    }
    public override GameState NextState
    {
        get { return switched ? GameState.Gameplay : GameState.Over; }
    }

    protected override void Initialize()
    {
    }

    //State machine
    public override void StateLateUpdate()
    {
    }

    public override void StateStart()
    {
        tickID = 0;
        updateAccum = 0.0f;

        switched = false;

        if(message != null)
        {
            message.SetActive(true);
        }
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
        updateAccum += Time.deltaTime;
        // Same fixed-rate accumulator as gameplay, but no entity is ticked here, so the board only
        // blinks.
        while(updateAccum > 1.0f / updateRate)
        {
            updateAccum -= 1.0f / updateRate;
            ++tickID;
        }

        for(int n = 0; n < lcds.Length; ++n)
        {
            // Ticks 0-7 blank the LCDs and 8-15 show them, so the screen goes dark first.
            lcds[n].OverrideOff = (tickID / 8) % 2 == 0;
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            //Clear it
            for (int n = 0; n < lcds.Length; ++n)
            {
                // Clears the blanking so the next state does not start on a dark screen.
                lcds[n].OverrideOff = false;
            }

            //Switch!
            switched = true;
        }
    }
}
