/*
 * Draws the hall clerk at one authored grid cell. Each tick this cell's images light only when the
 * clerk's position equals posX and posY, with hand images chosen by what it carries. The optional
 * error images are always switched off here.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallClerkView : EntityView
{
    //References
    [Header("Binding")]
    public HallClerk clerk;
    public int posX;
    public int posY;

    [Header("Images")]
    public Image imgBase;
    public Image imgFrontHand;
    public Image imgOrderHand;
    public Image imgMealBackHand;
    public Image imgOrder;
    public Image imgErrorGuestBubble;
    public Image imgErrorGuestHand;
    public Image imgErrorTrack;

    public override void Tick(int tickID)
    {
        if(clerk.PosX == posX && clerk.PosY == posY)
        {
            LCD[imgBase] = true;
            LCD[imgFrontHand] = true;
            // The order hand is up when empty or holding an order. A meal swaps it for the back
            // hand, so the two are never lit together.
            LCD[imgOrderHand] = clerk.CarryItemType == CarryItem.None || clerk.CarryItemType == CarryItem.Order;
            LCD[imgMealBackHand] = clerk.CarryItemType == CarryItem.Meal;
            LCD[imgOrder] = clerk.CarryItemType == CarryItem.Order;
        }
        else
        {
            LCD[imgBase] = false;
            LCD[imgFrontHand] = false;
            LCD[imgOrderHand] = false;
            LCD[imgMealBackHand] = false;
            LCD[imgOrder] = false;
        }

        // Error images are optional per cell; the null check avoids indexing the LCD dictionary
        // with a null key, which throws.
        if(imgErrorGuestBubble != null)
        {
            LCD[imgErrorGuestBubble] = false;
        }

        if(imgErrorGuestHand != null)
        {
            LCD[imgErrorGuestHand] = false;
        }

        if(imgErrorTrack != null)
        {
            LCD[imgErrorTrack] = false;
        }
    }

    protected override void InternalInitialize()
    {
        base.InternalInitialize();
    }

    protected override void SessionReset()
    {
    }
}
