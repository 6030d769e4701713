/*
 * Fills the send-gift grid with one GiftSendItem row for each of the five fixed item ids in
 * aItemID, each tied to nFriendCSN. Start runs Init once.
 */
using UnityEngine;

public class GiftSend_UI_Controller : MonoBehaviour {
	public F1GridHelper					ListGrid;
	public UIDraggablePanel dragPanel;
	
	int[] aItemID = {40001, 41001, 50001, 60001, 70001};

	/// <summary>
	/// Each row copies this value when it is created. Set it before Init runs; rows made earlier
	/// keep the old value until Init runs again.
	/// </summary>
	public int nFriendCSN = 0;

	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init()
	{
		// Removing the old rows keeps a repeated Init from duplicating them.
		ListGrid.RemoveChild();

		int itemCount = aItemID.Length;
		
		for (int i = 0 ; i < itemCount ; i++)
		{
			CreateGiftItem(i, aItemID[i]);
		}
		
		ListGrid.Reposition();
	}

	public void CreateGiftItem(int iNum, int nItemID)
	{
		GameObject Gift = (GameObject)Instantiate(Resources.Load("Prefabs/Panel_SendGift"));
		Gift.transform.parent = ListGrid.transform;
		Vector3 oriPos = Gift.transform.localPosition;
		Gift.transform.localPosition = new Vector3(oriPos.x, oriPos.y, 0);
		Gift.transform.name = "Gift" + iNum.ToString("D3");
		Gift.transform.localScale = Vector3.one;
		
		Gift.GetComponent<GiftSendItem>().SetGiftData( nItemID, nFriendCSN );
	}

	
}
