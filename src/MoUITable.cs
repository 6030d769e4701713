/// <summary>
/// The mobile screens' item table (shop tabs, club equipment lists). It lays its rows out as
/// UITable does; MoShopItem checks for it to pick the narrower name width.
/// </summary>
public class MoUITable : UITable
{
}
