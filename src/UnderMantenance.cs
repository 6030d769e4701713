/*
 * Writes the configured maintenance period into a label when the object starts.
 */
using UnityEngine;

public class UnderMantenance : MonoBehaviour {

    public UILabel maintenanceDue;

	void Start () {

        maintenanceDue.text = string.Format("Maintenance time : {0}", Config.maintenancePeriod);
    }

}
