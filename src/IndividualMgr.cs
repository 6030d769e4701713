/*
 * Puts a lock sprite on each of three building buttons whose bUnLock flag is false and removes it
 * once the flag is true. Start builds the button array and applies the flags; setting
 * bTestUpdateButton later reapplies them on the next frame.
 */
using UnityEngine;

public class IndividualMgr : MonoBehaviour 
{
	public GameObject imgButtonBuild1;
	public GameObject imgButtonBuild2;
	public GameObject imgButtonBuild3;

	public GameObject[] arrayImgButton;

	public bool[] bUnLock = new bool[3];
	public bool bTestUpdateButton;

	void Start () 
	{
		arrayImgButton = new GameObject[] { imgButtonBuild1, imgButtonBuild2, imgButtonBuild3 };

		CreateUnlockSprite();
	}
	
	void Update () 
	{
		if (bTestUpdateButton)
		{
			bTestUpdateButton = false;
			CreateUnlockSprite();
		}
	}
	void CreateUnlockSprite()
	{
		for (int i = 0; i < 3; i++)
		{
			if (!bUnLock[i])
			{
				// The code treats a child named "Sprite" as the lock already existing, and
				// destroys that child on unlock.
				if (arrayImgButton[i].transform.Find("Sprite") == null)
				{
					UISprite spriteLockBtn = NGUITools.AddWidget<UISprite>(arrayImgButton[i]);
					spriteLockBtn.atlas = Resources.Load("Atlas/Training Atlas", typeof(UIAtlas)) as UIAtlas;
					spriteLockBtn.spriteName = "i_lock bt";
					spriteLockBtn.transform.localScale = Vector3.one;
					spriteLockBtn.transform.localPosition = Vector3.zero;
					spriteLockBtn.MakePixelPerfect();
				}
			}
			else
			{
				if (arrayImgButton[i].transform.Find("Sprite") != null)
				{
					Destroy(arrayImgButton[i].transform.Find("Sprite").gameObject);
				}
			}
		}
	}
}
