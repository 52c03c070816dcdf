/*
 * Lights each track image whose index the food line reports as occupied, once per tick; null slots
 * in the array skip their position.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackView : EntityView
{
    //References
    [Header("Binding")]
    public FoodLine foodLine;

    [Header("Images")]
    public Image[] images;

    public override void Tick(int tickID)
    {
        for (int n = 0; n < images.Length; ++n)
        {
            if (images[n] != null)
            {
                LCD[images[n]] = foodLine.IsPositionOccupied(n);
            }
        }
    }

    protected override void SessionReset()
    {
        
    }
}
