/// <summary>
/// Holds one purchasable item: id, name, quantity, price text and numbers, and new and open flags;
/// ToString lists every field except Name for logging.
/// </summary>
public class PurchaseItemData
{
    public string ID;
    public string Name;
    public int ItemNum;
    public string NTD;
    public byte IsNew;
    public bool IsOpen;
    public int Price;
    public int RM;

    public override string ToString()
    {
        return "ID = " + ID +
                ",ItemNum = " + ItemNum +
                ",NTD = " + NTD +
                ",IsNew = "+IsNew +
                ",IsOpen = "+ IsOpen+
				"  RM = "+ RM+
				"  Price = "+ Price;
    }
}
