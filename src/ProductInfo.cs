/// <summary>
/// One store product as DataManager.ImportData builds it from its parallel tables, with Id set to
/// the table index.
/// </summary>
public class ProductInfo
{
    public int Id;
    public string ProductId;
    public int Value;
    public int VipPoint;
    public float Price;
}
