/// <summary>
/// One store answer as FFPurchaseController parses it: response 0 is success and then carries
/// receipt, signature, itemID and purchaseState; otherwise error holds the message.
/// </summary>
public class FFPurchaseResponse
{
	public int response;
	public string message;
	public string receipt;
	public string signature;
	public string itemID;
	public string purchaseState;
	public string error;
}
