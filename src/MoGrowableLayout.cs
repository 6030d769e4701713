/*
 * A serializable wrapper around one transform and a prefab, used as an inspector field. It grows
 * or shrinks the transform's children to a count through ResizeChildren with the prefab, asks the
 * transform's object to Reposition, and sends a named message to each direct child.
 */
using System;
using UnityEngine;

[Serializable]
public class MoGrowableLayout
{
    [SerializeField]
    Transform _Transform;

    [SerializeField]
    GameObject _Prefab;

    public GameObject gameObject { get { return _Transform.gameObject; } }
    public Transform transform { get { return _Transform; } }
    public GameObject Prefab { get { return _Prefab; } }

    public void Resize(int _size)
    {
        this.transform.ResizeChildren(_size, _Prefab);
    }

    public void Reposition()
    {
        this.gameObject.SendMessage("Reposition");
    }

    public void SendMessageToChildren(string _funcName, UnityEngine.Object _arg)
    {
        for (int i = 0; i < _Transform.childCount; i++)
        {
            // Only direct children get the call, not grandchildren.
            _Transform.GetChild(i).SendMessage(_funcName, _arg);
        }
    }
}
