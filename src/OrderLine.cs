/// <summary>
/// Same conveyor as FoodLine, but the clerks move orders along it instead of meals.
/// </summary>
public class OrderLine : FoodLine
{
	public OrderLine () { }
}
