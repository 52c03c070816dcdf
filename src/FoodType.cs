/// <summary>
/// Food a guest can want; views light one order image per value.
/// </summary>
public enum FoodType
{
    Meat,   //0
    Fish,   //1
    Cake,   //2
}
