/*
 * Shows a spend confirmation with up to three cost rows, for cash, points and FP, and runs a
 * stored action on confirm. The five-argument SetSpendCheckPopup lays out the nonzero cost rows by
 * count, or shows the free label when no cost is nonzero. The four-argument form handles only cash
 * and points. SetExcuteObject stores a target and a message name, and ExcuteObject sends that
 * message and then destroys the popup.
 */
using UnityEngine;

public class SpendCheckPopup : MonoBehaviour
{
	public UILabel	labelTitle;
	public UILabel	labelContents;
	public UILabel	labelCashCost;
	public UILabel	labelPointCost;
	public UILabel	labelFPCost;
	public UILabel	labelStatic;
	
	public UISprite	spriteCost;
	
	public GameObject  goCash;
	public GameObject  goPoint;
	public GameObject  goFP;
	
	public UILabel	labelFree;
	
	public GameObject goExcute;
	public string strOrder;
	
	/// <summary>
	/// Fixed row heights: two rows use y 22 and 0, one row uses y 10, and three rows use y 33, 10
	/// and -12.
	/// </summary>
	private Vector3 vTopCostPos = new Vector3( 0f, 22f, -1f );
	private Vector3 vBottomCostPos = new Vector3( 0f, 0f, -1f );
	
	private Vector3 vSingleCostPos = new Vector3( 0f, 10f, -1f );
	
	private Vector3 vTripleTopCostPos = new Vector3( 0f, 33f, -1f );
	private Vector3 vTripleMiddleCostPos = new Vector3( 0f, 10f, -1f );
	private Vector3 vTripleBottomCostPos = new Vector3( 0f, -12f, -1f );
	
	
	void Start()
	{
		
	}

	void Update()
	{
		
	}
	
	public void SetSpendCheckPopup(int nStrTitleID, int nStrContentsID, long nCashCost, long nPointCost, long nFPCost)
	{
		labelTitle.stringId = nStrTitleID;
		labelContents.stringId = nStrContentsID;
	  
		// All rows and the free label are hidden first, so each call starts from a blank layout.
		goCash.SetActive(false);
		goPoint.SetActive(false);
		goFP.SetActive(false);
		
		labelFree.gameObject.SetActive(false);
		
		int nCostKindNum = 0;
		
		System.Collections.Generic.List<GameObject> goSortList = new System.Collections.Generic.List<GameObject>();
		System.Collections.Generic.List<Vector3> vPosSortList = new System.Collections.Generic.List<Vector3>();
		
		// cash
		if( nCashCost != 0 )
		{
			goCash.gameObject.SetActive(true);
			labelCashCost.text = nCashCost.ToString("N0");  
			nCostKindNum = nCostKindNum + 1;
			
			goSortList.Add(goCash);			
		}
	  
		// point
		if( nPointCost != 0 )
		{
			goPoint.gameObject.SetActive(true);
			labelPointCost.text = nPointCost.ToString("N0");
			nCostKindNum = nCostKindNum + 1;
			
			goSortList.Add(goPoint);
		}
		
		// fp
		if( nFPCost != 0 )
		{
			goFP.gameObject.SetActive(true);
			labelFPCost.text = nFPCost.ToString("N0");
			nCostKindNum = nCostKindNum + 1; 
			
			goSortList.Add(goFP);
		}
		
		// Rows keep the order cash, point, FP. For example, with cash 0, point 1500 and FP 200,
		// point takes y 22 and FP takes y 0.
		if (goSortList.Count == 1)
		{
			vPosSortList.Add(vSingleCostPos);
		}
		else if (goSortList.Count == 2)
		{
			vPosSortList.Add(vTopCostPos);
			vPosSortList.Add(vBottomCostPos);
		}
		else if (goSortList.Count == 3)
		{
			vPosSortList.Add(vTripleTopCostPos);
			vPosSortList.Add(vTripleMiddleCostPos);
			vPosSortList.Add(vTripleBottomCostPos);
		}
		else
		{
			// No cost was nonzero, so the free label is shown and no row is moved.
			labelFree.gameObject.SetActive(true);
		}
		
		for (int i = 0; i < goSortList.Count; ++i)
		{
			goSortList[i].transform.localPosition = vPosSortList[i];
		}
	  
	}
	
	public void SetSpendCheckPopup(int nStrTitleID, int nStrContentsID, long nCashCost, long nPointCost)
	{
		labelTitle.stringId = nStrTitleID;
		labelContents.stringId = nStrContentsID;
		
		// Rows are only switched on here, never off, so a row with zero cost keeps its current
		// active state; the FP row and the free label are not touched.
		if( nCashCost != 0 )
		{
			goCash.gameObject.SetActive(true);
			labelCashCost.text = nCashCost.ToString("N0");
		}
	  
		if( nPointCost != 0 )
		{
			goPoint.gameObject.SetActive(true);
			labelPointCost.text = nPointCost.ToString("N0");
		}
		
		if( goCash.activeSelf && goPoint.activeSelf )
		{
			goCash.transform.localPosition = vTopCostPos;
			goPoint.transform.localPosition = vBottomCostPos;
		}
		else
		{
			// With one or no row active, both rows are moved to the single position.
			goCash.transform.localPosition = vSingleCostPos;
			goPoint.transform.localPosition = vSingleCostPos;
		}
	}
	
	public void SetExcuteObject(GameObject go, string s)
	{
		goExcute = go;
		strOrder = s;
	}
	
	public void ExcuteObject()
	{
		// SendMessage targets only goExcute's own components, using the name stored by
		// SetExcuteObject; the popup is destroyed afterwards.
		goExcute.SendMessage(strOrder);
		
		GameObject.DestroyObject(this.gameObject);
	}
	
	public void OnClosePopup()
	{
		// Closes the popup without sending the stored message.
		Destroy(gameObject);		
	}
}
