/*
 * Lazily created singleton that holds a static list of ResetableClass objects. Reset calls
 * ResetData on each object in registration order and then empties the list, so an object must
 * register again to be reset next time.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonManager
{
    
    static List<ResetableClass> mlResetList = null;
    static SingletonManager instance = null;
    public static SingletonManager UniqueInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new SingletonManager ();
                SingletonManager.mlResetList = new List<ResetableClass> ();
                SingletonManager.mlResetList.Clear ();
            }
            return instance;
        }
    }

    public void AddResetObject(ResetableClass resetObj)
    {		
       mlResetList.Add(resetObj);
    }
    
    public void Reset()
    {		
        foreach (ResetableClass resetClass in mlResetList)
        {
            resetClass.ResetData();
        }
        mlResetList.Clear();		
    }
}
