/*
 * Mirrors the cook's state onto LCD segments each tick through four exclusive branches checked in
 * priority order: cooking, angry, meal ready, then idle. Every branch writes all fourteen images,
 * so nothing lit in an earlier state stays on. Cooking has two phases. First a catch phase, where
 * an order flies in over three 4-tick stages. Then a stirring phase that alternates two stir
 * frames. A ready meal animates its steam from the global tick count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookView : EntityView
{
    //References
    [Header("Binding")]
    public Cook cook;

    [Header("Images")]
    public Image imgPouting;
    public Image imgPot;
    public Image imgCatchStir;
    public Image imgStir1;
    public Image imgStir2;
    public Image imgCatchHand;
    public Image imgCatchWaitingOnOrder;
    public Image imgCaughtOrder;
    public Image imgFlyingOrder1;
    public Image imgFlyingOrder2;
    public Image imgSteam1;
    public Image imgSteam2;
    public Image imgSpecialty;
    public Image imgDone;

    public override void Tick(int tickID)
    {
        // Checked first, so a cooking cook never shows the angry or ready images even if those
        // flags are also set.
        if(cook.IsCooking)
        {
            LCD[imgPouting] = false;
            LCD[imgPot] = true;
            LCD[imgSpecialty] = false;
            LCD[imgDone] = false;

            LCD[imgCatchStir] = true;
            LCD[imgSteam1] = false;
            LCD[imgSteam2] = false;

            // Integer division: ticks 0-3 give stage 0, 4-7 stage 1, 8-11 stage 2, and 12 onward
            // fall into the stirring stages.
            int cookStage = cook.TicksSinceOrder / 4;   //4 ticks per stage

            // Stages 0 and 1 show the order in flight with the hand waiting; stage 2 shows it
            // caught.
            if (cookStage < 3)
            {
                LCD[imgCatchHand] = true;
                LCD[imgFlyingOrder1] = cookStage == 0;
                LCD[imgFlyingOrder2] = cookStage == 1;
                LCD[imgCatchWaitingOnOrder] = cookStage < 2;
                LCD[imgCaughtOrder] = cookStage == 2;

                LCD[imgStir1] = false;
                LCD[imgStir2] = false;
            }
            else
            {
                LCD[imgCatchHand] = false;
                LCD[imgFlyingOrder1] = false;
                LCD[imgFlyingOrder2] = false;
                LCD[imgCatchWaitingOnOrder] = false;
                LCD[imgCaughtOrder] = false;

                // Stir frames swap every stage: stage 3 shows the second frame, stage 4 the first,
                // and so on.
                LCD[imgStir1] = cookStage % 2 == 0;
                LCD[imgStir2] = cookStage % 2 == 1;
            }
        }
        else if(cook.IsAngry)
        {
            LCD[imgPouting] = true;
            LCD[imgPot] = false;
            LCD[imgSpecialty] = false;
            LCD[imgDone] = false;
            LCD[imgCatchStir] = false;
            LCD[imgSteam1] = false;
            LCD[imgSteam2] = false;

            LCD[imgCatchHand] = true;
            LCD[imgFlyingOrder1] = false;
            LCD[imgFlyingOrder2] = false;
            LCD[imgCatchWaitingOnOrder] = false;
            LCD[imgCaughtOrder] = false;
            LCD[imgStir1] = false;
            LCD[imgStir2] = false;
        }
        else if(cook.HasMealReady)
        {
            LCD[imgSpecialty] = true;
            LCD[imgDone] = true;
            // Steam frames alternate every 4 global ticks: ticks 0-3 show frame 1, ticks 4-7 frame
            // 2.
            LCD[imgSteam1] = (tickID / 4) % 2 == 0;
            LCD[imgSteam2] = (tickID / 4) % 2 == 1;

            LCD[imgPouting] = false;
            LCD[imgPot] = false;
            LCD[imgCatchStir] = false;
            LCD[imgCatchHand] = false;
            LCD[imgFlyingOrder1] = false;
            LCD[imgFlyingOrder2] = false;
            LCD[imgCatchWaitingOnOrder] = false;
            LCD[imgCaughtOrder] = false;
            LCD[imgStir1] = false;
            LCD[imgStir2] = false;
        }
        else
        {
            //Idle state
            LCD[imgPot] = true;
            // Idle keeps the pot and stirring arm lit, the same base as cooking but without hand,
            // order or stir frames.
            LCD[imgCatchStir] = true;
            LCD[imgSpecialty] = false;
            LCD[imgDone] = false;
            LCD[imgSteam1] = false;
            LCD[imgSteam2] = false;

            LCD[imgPouting] = false;
            LCD[imgCatchHand] = false;
            LCD[imgFlyingOrder1] = false;
            LCD[imgFlyingOrder2] = false;
            LCD[imgCatchWaitingOnOrder] = false;
            LCD[imgCaughtOrder] = false;
            LCD[imgStir1] = false;
            LCD[imgStir2] = false;
        }
    }

    /// <summary>
    /// Holds no per-session state of its own, so there is nothing to reset.
    /// </summary>
    protected override void SessionReset()
    {
    
    }

    protected override void InternalInitialize()
    {
        base.InternalInitialize();
    }
}
