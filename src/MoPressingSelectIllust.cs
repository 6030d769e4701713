/*
 * Shows each of two markers according to one bit of the selected index; index 3 shows both.
 */
using UnityEngine;

public class MoPressingSelectIllust : MoOrderSelectIllustBase
{
    [SerializeField]
    GameObject[] _MarkerS;

    protected override void _OnSelectedIndex(int _index)
    {
        _MarkerS[0].SetActive((_index & 1) != 0);
        _MarkerS[1].SetActive((_index & 2) != 0);
    }
}
