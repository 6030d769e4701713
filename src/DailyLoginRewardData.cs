using System.Security.Cryptography;

public class DailyLoginRewardData {

	public ushort	nYear;			//DLR_YEAR	NUMERIC( 4)	NOT NULL	'출석날짜 - 년'
	public ushort	nMonth;			//DLR_MONTH NUMERIC( 2)	NOT NULL	'출석날짜 - 월'
	public ushort	nDay;			//DLR_DAY	NUMERIC( 2)	NOT NULL	'출석날짜 - 일'
	public int		nItemType;		//DLR_TYPE	NUMERIC( 2)	NOT NULL	'재화종류'
	public int		nItemID;		//DLR_ITEM_ID	NUMERIC( 7)	NOT NULL	'아이템ID'
	public int		nQuantity;		//DLR_QUANTITY NUMERIC( 5)	NOT NULL 	'수량'	

	/// <summary>
	/// Field order and widths must match the packet: three 2-byte then three 4-byte values.
	/// </summary>
	public void DecodeFrom(NetworkModule.InPacket iPacket)
	{
		nYear			= iPacket.Decode2();
		nMonth			= iPacket.Decode2();
		nDay			= iPacket.Decode2();
		nItemType		= (int)iPacket.Decode4();
		nItemID			= (int)iPacket.Decode4();
		nQuantity		= (int)iPacket.Decode4();
	}
}
