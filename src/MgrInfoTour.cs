/*
 * Rebuilds the tour continent list in the other user's profile from the permanent tour data.
 */
using System.Collections.Generic;
using UnityEngine;

public class MgrInfoTour : MonoBehaviour
{
	public SelectParentConstructor ContConstructorOther;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// After the base refresh, both lookup maps are cleared, then one item is created per continent
	/// with its list index. ContConstructorOther must be a SelectContinentConstructorOther, or the
	/// cast throws.
	/// </summary>
	public void RefreshList()
	{
		this.ContConstructorOther.RefreshList();
		this.ContConstructorOther.mapGameObject.Clear();
		this.ContConstructorOther.mapStageSelect.Clear();
		SelectContinentConstructorOther selectContinentConstructorOther = (SelectContinentConstructorOther)this.ContConstructorOther;
		List<TFTourContinent> tourContinentList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
		for (int i = 0; i < tourContinentList.Count; i++)
		{
			TFTourContinent aTourContinent = tourContinentList[i];
			selectContinentConstructorOther.CreateItem(i, aTourContinent);
		}
	}
}
