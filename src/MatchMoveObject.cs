/*
 * Hides and restores five UI panels as a group. Awake records each panel's starting local
 * position. OpenStrategy moves all five to one shared point, and CloseStrategy puts each one back
 * where Awake found it. Unity runs Awake before either call on an active object.
 */
using UnityEngine;

public class MatchMoveObject : MonoBehaviour
{
	public Vector3 vecLeftFormation;

	public Vector3 vecRightFormation;

	public Vector3 vecStatistics;

	public Vector3 vecLeftList;

	public Vector3 vecRightList;

	public GameObject goLeftFormation;

	public GameObject goRightFormation;

	public GameObject goStatistics;

	public GameObject goLeftList;

	public GameObject goRightList;

	private void Start()
	{
	}

	/// <summary>
	/// Positions are captured only once, so a panel that other code moves after Awake is restored
	/// to its Awake position, not its later one.
	/// </summary>
	private void Awake()
	{
		this.vecLeftFormation = this.goLeftFormation.transform.localPosition;
		this.vecRightFormation = this.goRightFormation.transform.localPosition;
		this.vecStatistics = this.goStatistics.transform.localPosition;
		this.vecLeftList = this.goLeftList.transform.localPosition;
		this.vecRightList = this.goRightList.transform.localPosition;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Every panel is set to local (-1000, 0, 0). Calling this twice does no harm because the saved
	/// positions are not overwritten here.
	/// </summary>
	public void OpenStrategy()
	{
		this.goLeftFormation.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		this.goRightFormation.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		this.goStatistics.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		this.goLeftList.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		this.goRightList.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void CloseStrategy()
	{
		this.goLeftFormation.transform.localPosition = this.vecLeftFormation;
		this.goRightFormation.transform.localPosition = this.vecRightFormation;
		this.goStatistics.transform.localPosition = this.vecStatistics;
		this.goLeftList.transform.localPosition = this.vecLeftList;
		this.goRightList.transform.localPosition = this.vecRightList;
	}
}
