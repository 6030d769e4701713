/*
 * Serializable holder tying a reward item ID to its count label, item view and background sprite.
 */
using UnityEngine;
using System;


[Serializable]
public class CMoAchievmentRewardItem
{
    public int sItemID = 0;
    public UILabel labelItemCount = null;
    public MoItemUi itemUI = null;
    public UISprite spriteItemBack = null;
}
