/// <summary>
/// ScoutAgent_Controller.cs
/// 
/// 파견 에이전트 리스트를 화면에 보여지게 한다.
/// 
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using F1SimulationEngine;

/// <summary>
/// Receives every agent object that AddAgent creates, in the order they were added.
/// </summary>
public class ScoutAgent_Controller : MonoBehaviour
{
    // data members
    public UIGrid gridObject;
    public List<GameObject> lAgentObject = new List<GameObject> ();

    void Start()
    {
        InitAllAgentData ();
    }

    /// <summary>
    /// Rebuilds the grid from the agent map. It destroys the old children, adds each agent that
    /// passes the filter, then lays the grid out again.
    /// </summary>
    public void InitAllAgentData()
    {
        // -- clear
        for (int i = 0, size = gridObject.transform.childCount; i < size; ++ i)
        {
            Transform child = gridObject.transform.GetChild(i);
            Object.DestroyObject(child.gameObject);
        }	
        // Destroy only takes effect at the end of the frame. Detaching the children here keeps the
        // Reposition call below from laying out objects that are about to disappear.
        gridObject.transform.DetachChildren ();
        // -- replace
        List<int> eventActiveStatusList = Singleton<TFEventManager>.UniqueInstance.GetActiveEventOpenClientSceneIDs(Constant.EventOpenClientScene.Agent);
        Dictionary<int, TFAgent> agentMap = Singleton<TFPermanentData>.UniqueInstance.GetAgentMap ();

        foreach (var pair in agentMap)
        {
            // Agents marked free-only are listed only while they are event agents. All others go
            // on to AddAgent, which drops disabled ones itself.
            if (pair.Value.bEnable == (int)TFAgent.E_ENABLE.FREE_ONLY && pair.Value.IsEvent() == false)
                continue;

            AddAgent(pair.Value);
        }
        
        gridObject.Reposition ();
        // Expects a UIDraggablePanel on the grid's parent; without one, GetComponent returns null
        // and this line throws.
        gridObject.transform.parent.GetComponent<UIDraggablePanel>().repositionClipping = true;
    }

    public void AddAgent(TFAgent pInfo)
    {
        // 비활성화
        if(pInfo.bEnable == (int)TFAgent.E_ENABLE.NONE)
            return;
        
        // -- make & alloc
        GameObject pObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Scout/Agent_Prefab"));
        // Names each item after its agent ID, e.g. agent 12 becomes Agent12.
        pObject.name = "Agent" + pInfo.nID;
        // -- set data
        ScoutAgent_Setter setter = pObject.GetComponent<ScoutAgent_Setter>();
        setter.UpdateUI (pInfo.nID);

        // 리스트
        lAgentObject.Add (pObject);
        // -- setting transform
        pObject.transform.parent = gridObject.transform;
        pObject.transform.localScale = new Vector3(1f,1f,1f);
        pObject.transform.localPosition = new Vector3(0f,0f,-1f);
        // -- clip 패널 제심
        UIPanel pUIPanel = pObject.GetComponent<UIPanel>();
        if(pUIPanel != null)
            Destroy(pUIPanel);
    }
}
