/// <summary>
/// A shop item definition. Name holds the Chinese name at index 0 and the English name at 1,
/// matching PlayerLanguage. MaxCount caps how many BuyItem lets the player hold.
/// </summary>
public class ShopItem
{
	public string[] Name;
	public int Price;
	public bool IsCash;
	public int MaxCount;
}
