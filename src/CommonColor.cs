/*
 * Four shared colours for the role-penalty scale; the middle two entries hold the same yellow.
 */
using UnityEngine;

public static class CommonColor
{
    public static Color[] rolePenaltyS = new Color[]
    {
        new Color32(162, 255, 100, 255), // green
        new Color32(255, 238, 119, 255), // yellow
        new Color32(255, 238, 119, 255), // yellow
        new Color32(255, 142, 127, 255), // red
    };
}
