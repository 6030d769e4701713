/*
 * Lays out children by each child's own F1GridMargin size instead of a fixed cell. For each margin
 * index it records the offset at which the first child with that index starts. Update runs
 * Reposition once whenever F1RepositionNow is true, then clears the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIF1Grid : UIGrid {

	public float fAccrueX;
    public float fAccrueY;
    public float fPrevAccrueY;

    //scrolling value변경하기위한 변수
    public Dictionary<int, float> dictAccScrollValue = new Dictionary<int, float>();

    public bool F1RepositionNow = true;

    void Start () {
	}

	void Update () {
        if (F1RepositionNow)
        {
            F1RepositionNow = false;
            this.Reposition();
        }
	}

    public override void Reposition()
    {
        Transform myTrans = this.transform;

        fAccrueX = 0.0f;
        fAccrueY = 0.0f;
        dictAccScrollValue.Clear();

        List<Transform> children = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);

            // Inactive children are skipped only when hideInactive is set.
            if (NGUITools.GetActive(t.gameObject) || !hideInactive)
            {
                children.Add(t);
            }	
        }

        if (sorted) children.Sort(SortByName);

        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];
            F1GridMargin margin = t.GetComponent<F1GridMargin>();

            float w = margin.mWidth ;
            float h = margin.mHeight ;
            float depth = t.localPosition.z;
            int nIndex = margin.mIndex;

            // Both running totals advance for every child. With sizes 100x40 then 100x60 in a
            // horizontal grid, the children land at (0,0) and (100,40), ending with fAccrueY at
            // 100 and fPrevAccrueY at 40. A vertical grid swaps the two axes.
            t.localPosition = (arrangement == Arrangement.Horizontal) ? new Vector3(fAccrueX, fAccrueY, depth) : new Vector3(fAccrueY, fAccrueX, depth);

            // When indexes repeat, only the first child's offset is kept.
            if (!dictAccScrollValue.ContainsKey(nIndex))
            {
                dictAccScrollValue.Add(nIndex, fAccrueY);
            }

            //BottomReched 체크를 위해 한칸 이전 높이를 저장해둠
            this.fPrevAccrueY = fAccrueY;

            fAccrueX += w ;
            fAccrueY += h;
        }

        UIDraggablePanel mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (mDrag != null) mDrag.UpdateScrollbars(true);
    }
}
