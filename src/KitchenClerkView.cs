/*
 * Draws the kitchen clerk at one authored grid cell. Its figure lights only when the clerk's
 * position equals posX and posY, with hand images picked from what it carries. Cells the clerk is
 * not on clear all four images.
 */
using UnityEngine;
using UnityEngine.UI;

public class KitchenClerkView : EntityView
{
    //References
    [Header("Binding")]
    public KitchenClerk clerk;
    public int posX;
    public int posY;

    [Header("Images")]
    public Image imgMain;
    public Image imgEmptyHands;
    public Image imgOrder;
    public Image imgMeal;

    public override void Tick(int tickID)
    {
        if(clerk.PosX == posX && clerk.PosY == posY)
        {
            LCD[imgMain] = true;
            // Empty hands also show while carrying an order, drawn together with the order image;
            // a meal replaces them.
            LCD[imgEmptyHands] = clerk.CarryItemType == CarryItem.None || clerk.CarryItemType == CarryItem.Order;
            LCD[imgOrder] = clerk.CarryItemType == CarryItem.Order;
            LCD[imgMeal] = clerk.CarryItemType == CarryItem.Meal;
        }
        else
        {
            LCD[imgMain] = false;
            LCD[imgEmptyHands] = false;
            LCD[imgOrder] = false;
            LCD[imgMeal] = false;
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
