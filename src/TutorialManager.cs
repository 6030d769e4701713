using UnityEngine;

public class TutorialManager : MonoSingleton<TutorialManager>
{
    private GameObject tutorialPrafab = null;
    public static int LAST_INDEX = 12;
    public int nStep = 0;

    void OnLevelWasLoaded()
    {

#if UNITY_IOS || UNITY_ANDROID
        FreeData.E_ID testFreeDataID = FreeData.E_ID.TUTORIAL;
        testFreeDataID = FreeData.E_ID.TUTORIAL_MOBILE;//211. 모바일버전만 튜토리얼을 보도록 변경함.
#else
        FreeData.E_ID testFreeDataID = FreeData.E_ID.TUTORIAL;
#endif
        FreeData tutorialData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(testFreeDataID);
        if (tutorialData == null || tutorialData.m_nArg1 == 0)
        {
            if (Application.loadedLevelName == "Main")
            {
                nStep = 0;
                ShowTutorial();
            }
        }
    }

    private void ShowTutorial()
    {
        F1Logger.Logger.Log(string.Format("[TutorialManager::ShowTutorial] start. nStep[{0}]", nStep));

        if (tutorialPrafab == null)
            tutorialPrafab = Resources.Load("Prefabs/M_TutorialUI") as GameObject;

        GameObject kObj = Instantiate(tutorialPrafab) as GameObject;
        kObj.SendMessage("SetData", nStep, SendMessageOptions.DontRequireReceiver);
    }
}
