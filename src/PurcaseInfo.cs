/// <summary>
/// Value-type record of a purchasable item's name, price and reward amount.
/// </summary>
public struct PurcaseInfo
{
    public string name;
    public float price;
    public int reward;
}
