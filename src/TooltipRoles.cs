/*
 * Shows a field-position tooltip. A one-byte position is cast to Position and resolved through
 * PlayerFieldPosition.dictFieldPosition to a position name, and that name picks a localized full
 * name and at most one highlighted marker among fourteen pitch objects. ResetObject builds the
 * marker array and hides every marker, and SetTooltipRole calls it first itself. The column label
 * always gets the same string, and the fixed 171 by 240 size goes to the position corrector.
 */
using UnityEngine;
using System.Collections.Generic;
using Constant;

public class TooltipRoles : MonoBehaviour
{
    public GameObject goGK;
    public GameObject goDL;
    public GameObject goDC;
    public GameObject goDR;

    public GameObject goDML;
    public GameObject goDMC;
    public GameObject goDMR;

    public GameObject goML;
    public GameObject goMC;
    public GameObject goMR;

    public GameObject goAML;
    public GameObject goAMC;
    public GameObject goAMR;

    public GameObject goST;

    /// <summary>
    /// Built once, on the first reset. Its order GK, DL, DC, DR, DML, DMC, DMR, ML, MC, MR, AML,
    /// AMC, AMR, ST is what the switch indices 0 to 13 rely on.
    /// </summary>
    GameObject[] aRolesObj = null;

    public UILabel labelColumn;
    public UILabel labelFullPosName;

    public TooltipCorrectionPos correctionPos;

    static Dictionary<string, int> nf;

	// Use this for initialization
	void Start ()
    {
	}
	// Update is called once per frame
	void Update ()
    {
	}

    void OnHover(bool bOver)
    {
    }

    public void ResetObject()
    {
        if(aRolesObj == null)
        {
            aRolesObj = new GameObject[]
            {goGK, 
            goDL, goDC, goDR,
            goDML, goDMC, goDMR,
            goML,goMC,goMR,
            goAML, goAMC, goAMR,
            goST
            };
        }

        // Every marker must be assigned; an empty slot throws here.
        for (int i = 0; i < aRolesObj.Length; i++)
        {
            aRolesObj[i].SetActive(false);
        }
    }

    public void SetTooltipScale()
    {
    }

    public void SetTooltipRole(string strColumn, byte nPos)
    {
        ResetObject();
        int nStringID = 0;

        FieldPositionData fieldPosition;
        bool bIsKeyExist = PlayerFieldPosition.dictFieldPosition.TryGetValue((Position)nPos, out fieldPosition);
        // An unknown position logs a warning and returns with all markers already hidden and both
        // labels left as they were.
        if (bIsKeyExist == false)
        {
            F1Logger.Logger.LogWarning(string.Format("TooltipRoles - dictFieldPosition.TryGetValue,{0}", nPos));
            return;
        }

        // A position named "DC" shows string 91000035 and turns on goDC at index 2. S1 to S9, RES,
        // FR and OUT only get a label. A name that matches no case leaves nStringID at 0, so the
        // full-name label keeps its previous text.
        switch (fieldPosition.PositionName)
        {
            case "GK":
                nStringID = 91000033;
                aRolesObj[0].SetActive(true);
                break;
            case "DL":
                nStringID = 91000034;
                aRolesObj[1].SetActive(true);
                break;
            case "DC":
                nStringID = 91000035;
                aRolesObj[2].SetActive(true);
                break;
            case "DR":
                nStringID = 91000036;
                aRolesObj[3].SetActive(true);
                break;
            case "DML":
                nStringID = 91000037;
                aRolesObj[4].SetActive(true);
                break;
            case "DMC":
                nStringID = 91000038;
                aRolesObj[5].SetActive(true);
                break;
            case "DMR":
                nStringID = 91000039;
                aRolesObj[6].SetActive(true);
                break;
            case "ML":
                nStringID = 91000040;
                aRolesObj[7].SetActive(true);
                break;
            case "MC":
                nStringID = 91000041;
                aRolesObj[8].SetActive(true);
                break;
            case "MR":
                nStringID = 91000042;
                aRolesObj[9].SetActive(true);
                break;
            case "AML":
                nStringID = 91000043;
                aRolesObj[10].SetActive(true);
                break;
            case "AMC":
                nStringID = 91000044;
                aRolesObj[11].SetActive(true);
                break;
            case "AMR":
                nStringID = 91000045;
                aRolesObj[12].SetActive(true);
                break;
            case "ST":
                nStringID = 91000046;
                aRolesObj[13].SetActive(true);
                break;
            case "S1":
            case "S2":
            case "S3":
            case "S4":
            case "S5":
            case "S6":
            case "S7":
            case "S8":
            case "S9":
                nStringID = 91000500;
                break;
            case "RES":
                nStringID = 91000501;
                break;
            case "FR":
                nStringID = 91000502;
                break;
            case "OUT":
                nStringID = 91000503;
                break;
        }

        if (nStringID != 0)
        {
            labelFullPosName.text = Singleton<StringTable>.UniqueInstance.GetString(nStringID);
        }
        labelColumn.stringId = 91001003;

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(171, 240);
            // Unlike the other tooltips here, this one passes explicit arguments to
            // CheckIntersectRect.
            correctionPos.CheckIntersectRect(0, 50, 0);
        }

    }
    public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if (correctionPos)
        {
            correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
        }
    }
}
