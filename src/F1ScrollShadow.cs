/*
 * Clamps assigned scroll values to 0..1 and only marks dirty and raises onChange when the clamped
 * value differs, so assigning 1.5 while at 1 does nothing.
 */
using UnityEngine;

public class F1ScrollShadow : UIScrollBar {
	
	public override float scrollValue {
		get { return mScroll; }
		set {
			float clamped = Mathf.Clamp01(value);
			if (mScroll != clamped)
			{
				mScroll = clamped;
				mIsDirty = true;
				if (onChange != null)
				{
					onChange(this);
				}
			}
		}
	}
}
