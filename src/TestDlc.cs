/*
 * Edit-mode test bench for a row of UI components. Each Inspector toggle acts as a one-shot button
 * in Update: it is cleared, then every slot's component is messaged through SendMessage or has its
 * id property set by reflection, and finally this object is asked to Reposition. Reset rebuilds
 * the children as one GameObject per UI type with a sample id, under a sorted HorizontalLayout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

[ExecuteInEditMode]
public class TestDlc : MonoBehaviour
{
	[Serializable]
	public class Slot
	{
		public MonoBehaviour ui;
		public int id;
	}

	[SerializeField]
	private List<Slot> slotS;

	[SerializeField]
	private bool updateNowProperty;
	[SerializeField]
	private bool updateNowFunction;
	[SerializeField]
	private bool resetNow;
	[SerializeField]
	private bool checkScaleNow;

	public void Update()
	{
		if (resetNow)
		{
			resetNow = false;
			for (var i = 0; i < slotS.Count; ++i)
			{
				slotS[i].ui.SendMessage ("Reset");
				slotS[i].ui.SendMessage ("_Refit");
			}
			gameObject.SendMessage("Reposition");
		}

		if (updateNowProperty)
		{
			updateNowProperty = false;
			for (var i=0; i<slotS.Count; ++i)
			{
				slotS[i].ui.SendMessage("_Refit");
				var ui = slotS[i].ui;
				// If the component type has no property named id, GetProperty returns null and the
				// next line throws.
				var property = ui.GetType().GetProperty("id");
				var value = Convert.ChangeType(slotS[i].id, property.PropertyType);
				property.SetValue(ui, value, null);
			}
			gameObject.SendMessage("Reposition");
		}

		if (updateNowFunction)
		{
			updateNowFunction = false;
			for (var i=0; i<slotS.Count; ++i)
			{
				var ui = slotS[i].ui;
				slotS[i].ui.SendMessage("_Refit");
				ui.SendMessage("Build", slotS[i].id);
			}
			gameObject.SendMessage("Reposition");
		}

		if (checkScaleNow)
		{
			checkScaleNow = false;
			for (var i = 0; i < slotS.Count; ++i)
			{
				var ui = slotS[i].ui;
				if (ui.transform.localScale.x < 10.0f)
				{
					ui.SendMessage("MakePixelPerfect");
				}
			}
			gameObject.SendMessage("Reposition");
		}
	}

	public void AddSlot<T>(int id)
	{
		// Names start with the two-digit slot index, e.g. "03_" for the fourth slot, so name
		// sorting keeps creation order.
		var go = new GameObject(slotS.Count.ToString("D2")+"_"+typeof(T).ToString(), typeof(T));
		go.transform.parent = transform;
		go.transform.ResetLocal();

		var slot = new Slot();
		slot.ui = go.GetComponent(typeof(T)) as MonoBehaviour;
		slot.id = id;
		slotS.Add(slot);
	}

	[ContextMenu("Reset")]
	public void Reset()
	{
		var layout = GetComponent<HorizontalLayout>();
		if (layout == null) layout = gameObject.AddComponent<HorizontalLayout>();
		layout.sorted = true;

		var xform = transform;
		while (xform.childCount > 0)
		{
			var child = xform.GetChild (0);
			// Unparenting first drops childCount at once; Destroy in play mode is deferred, so
			// without it the loop would never end.
			child.parent = null;
			if (Application.isPlaying)
				UnityEngine.Object.Destroy(child.gameObject);
			else
				UnityEngine.Object.DestroyImmediate(child.gameObject);
		}

		slotS.Clear();
		AddSlot<LargeEmblemUi>(1);
		AddSlot<LargeJerseyUi>(5);
		AddSlot<LargePlayerPhotoUi>(1);
		AddSlot<MediumEmblemUi>(1);
		AddSlot<MoAchievementUI>(1);
		AddSlot<MoLargeSkillUi>(100001);
		AddSlot<MoSkillUi>(100001);
		AddSlot<PveCountryUi>(1);
		AddSlot<SmallEmblemUi>(1);
		AddSlot<SmallJerseyUi>(5);
		AddSlot<SmallPlayerPhotoUi>(1);
		AddSlot<MoItemUi>(-1000);
		AddSlot<MoSponsorUi>(1001);
	}
}
