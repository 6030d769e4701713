/*
 * Announces each active event once. It takes the first active event whose serial it has not yet
 * seen, records that serial and formats the event title into the template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BottomNoticeEvent : BottomNotice
{
	/// <summary>
	/// Serials are never removed, so an event that ends and is still listed later is not announced
	/// again.
	/// </summary>
	List<int> eventSrlList = new List<int>();			// 한번 보여준 이벤트
	
	public BottomNoticeEvent() {
	}

	public override bool CanShow() {
		bool bShow = base.CanShow();

		if(bShow == true) {
			bShow = false;

			List<TFEvent> Events = Singleton<TFEventManager>.UniqueInstance.GetActiveEventList();
			for(int i=0; i<Events.Count; ++i)
			{
				TFEvent e = Events[i];
				if(false == eventSrlList.Contains(e.eventSrl))
				{	
					eventSrlList.Add(e.eventSrl);
					bShow = true;

					SetText(e);
					break;
				}
			}
		}

		return bShow;
	}

	void SetText(TFEvent _event)
	{
		this.sContentText = string.Format(GetFormat(), _event.title);
	}
}
