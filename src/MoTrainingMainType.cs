/*
 * A training-type button that forwards clicks to trainingUIController by SendMessage with its
 * trainingType. Its checked and cooldown states come from whether goChecked and the cooldown
 * updater's object are active; a normal click works only without a cooldown, and a reset click
 * only with one.
 */
using UnityEngine;

public class MoTrainingMainType : MonoBehaviour
{
    public GameObject trainingUIController;
    public int trainingType;

    public MoTrainingCooltimeUpdater cooltimeUpdater;

    public GameObject goChecked;
    public GameObject goEvent;

    public bool IsChecked
    {
        get
        {
            return (goChecked.activeSelf == true);
        }
        set
        {
            goChecked.SetActive(value);
        }
    }

    public bool HasCooltime
    {
        get
        {
            return(cooltimeUpdater.gameObject.activeSelf == true);
        }
    }

    protected virtual void OnClick()
    {
        if (HasCooltime)
            return;

        trainingUIController.SendMessage("OnMainTypeClicked", trainingType);
    }

    void OnResetClicked()
    {
        if (HasCooltime == false)
            return;

        trainingUIController.SendMessage("OnResetButtonClicked", trainingType);
    }
}
