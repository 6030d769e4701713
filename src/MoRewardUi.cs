/*
 * Serializable pair of an object and a label showing a count. Zero hides the object, and any other
 * value shows with digit grouping in the current culture, for example 12345 as "12,345".
 */
using UnityEngine;

[System.Serializable]
public class MoRewardUi
{
    public GameObject gameObject;
    public UILabel label;
    public int value
    {
        set
        {
            if (value == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            label.text = string.Format("{0:N0}", value);
            gameObject.SetActive(true);
        }
    }
}
