/// <summary>
/// Names what a clerk is holding; views pick hand, order and meal images from it.
/// </summary>
public enum CarryItem
{
    None,
    Meal,
    Order
}
