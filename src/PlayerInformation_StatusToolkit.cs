using UnityEngine;

/// <summary>
/// Helpers shared by the status pages of the player information screen.
/// </summary>
public class PlayerInformation_StatusToolkit
{
	/// <summary>
	/// Plus and minus buttons of one attribute. The points added above the permanent base
	/// (margin) fall into three cost tiers split at first and second.
	/// </summary>
	public class AdjustButton
	{
		readonly UIImageButton btnPlus;
		readonly UIImageButton btnMinus;

		public AdjustButton(UIImageButton _btnPlus, UIImageButton _btnMinus)
		{
			btnPlus = _btnPlus;
			btnMinus = _btnMinus;
		}

		/// <summary>
		/// Minus is usable only while points above the base are left to take back. Plus stays as
		/// it is: the plus handlers themselves refuse a raise past 100 or beyond the spare points.
		/// </summary>
		public void Update(byte u1StatusMargin, byte u1CriticalSecond, byte u1CriticalFirst)
		{
			if (btnMinus != null)
				btnMinus.isEnabled = u1StatusMargin > 0;
		}
	}

	/// <summary>
	/// The right-hand gauge that marks the headroom left above the permanent base. It is shown
	/// only while some headroom is left.
	/// </summary>
	public class YellowRedLine
	{
		readonly GameObject objectGage;

		public YellowRedLine(GameObject _objectGage)
		{
			objectGage = _objectGage;
		}

		public void Update(float fRestPercent)
		{
			if (objectGage != null)
				objectGage.SetActive(fRestPercent > 0.0f);
		}
	}
}
