/*
 * Shows one guest seat on the LCD from the guest's flags each tick. An inactive seat is blank,
 * except for a plate that blinks while a meal is discarded. An arriving or leaving guest shows
 * only the matching transition image. A seated guest shows the base figure plus one of three
 * things: a plate while eating, an order bubble for the wanted food, or a raised hand while
 * waiting to order. Every branch writes all eight images.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuestView : EntityView
{
    //References
    [Header("Binding")]
    public Guest guest;

    [Header("Images")]
    public Image imgBase;
    public Image imgArriving;
    public Image imgLeaving;
    public Image imgHand;
    public Image imgPlate;
    public Image imgOrderMeat;
    public Image imgOrderFish;
    public Image imgOrderCake;

    public override void Tick(int tickID)
    {
        if(guest.IsActive)
        {
            //Guest
            if(guest.IsArriving || guest.IsLeaving)
            {
                LCD[imgBase] = false;
                LCD[imgHand] = false;
                LCD[imgPlate] = false;
                LCD[imgOrderMeat] = false;
                LCD[imgOrderFish] = false;
                LCD[imgOrderCake] = false;
                LCD[imgArriving] = guest.IsArriving;
                LCD[imgLeaving] = guest.IsLeaving;
            }
            else
            {
                LCD[imgBase] = true;
                LCD[imgArriving] = false;
                LCD[imgLeaving] = false;

                if(guest.IsEating)
                {
                    LCD[imgHand] = false;
                    LCD[imgPlate] = true;
                    LCD[imgOrderMeat] = false;
                    LCD[imgOrderFish] = false;
                    LCD[imgOrderCake] = false;
                }
                else
                {
                    LCD[imgPlate] = false;

                    // An angry guest keeps the hand up and blinks the food, lit on ticks 2-3, 6-7
                    // and so on; a calm guest's order shows steadily.
                    if (guest.IsOrderBubbleActive || guest.IsAngry)
                    {
                        bool flash = (tickID / 2) % 2 == 1;
                        LCD[imgHand] = true;
                        // Each image also requires WantedFood to match, so at most one food is
                        // lit.
                        LCD[imgOrderMeat] = (!guest.IsAngry || flash) && (guest.WantedFood == FoodType.Meat);
                        LCD[imgOrderFish] = (!guest.IsAngry || flash) && (guest.WantedFood == FoodType.Fish);
                        LCD[imgOrderCake] = (!guest.IsAngry || flash) && (guest.WantedFood == FoodType.Cake);

                    }
                    else
                    {
                        LCD[imgHand] = guest.IsWaitingToOrder;
                        LCD[imgOrderMeat] = false;
                        LCD[imgOrderFish] = false;
                        LCD[imgOrderCake] = false;
                    }
                }
            }
        }
        else
        {
            //Idle
            LCD[imgBase] = false;
            LCD[imgArriving] = false;
            LCD[imgLeaving] = false;
            LCD[imgHand] = false;
            // Blinks with a 4-tick half period: off on ticks 0-3, on for 4-7.
            LCD[imgPlate] = guest.IsDiscardingMeal && ((tickID / 4) % 2 == 1);
            LCD[imgOrderMeat] = false;
            LCD[imgOrderFish] = false;
            LCD[imgOrderCake] = false;
        }
    }
    /// <summary>
    /// Keeps no session state of its own.
    /// </summary>
    protected override void SessionReset()
    {
        
    }
}
