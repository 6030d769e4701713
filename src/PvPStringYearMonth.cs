/*
 * Writes a localized month name and a year into a label; the label's current text is the format
 * template, with two placeholders.
 */
using UnityEngine;

public class PvPStringYearMonth : MonoBehaviour {

    public UILabel labelString;

    //public so set data
    public string strYear;
    public string strMonth;
    /// <summary>
    /// Holds a calendar month 1 to 12 on input; SetLabelData overwrites it with the string-table
    /// id, so it has to be set again before each call.
    /// </summary>
    public ushort nMonth;

    public bool bMonthYear = true;

    // Use this for initialization

    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    //which language
    public void SetLabelData()
    {
        // Months outside 1 to 12 keep their value and are passed on unchanged as the string id.
        switch (nMonth)
        {
            case 1 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_January; break;
            case 2 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_February; break;
            case 3 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_March;    break;
            case 4 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_April;    break;
            case 5 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_May; break;
            case 6 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_June; break;
            case 7 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_July; break;
            //================
            case 8 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_August; break;
            case 9 : nMonth = (ushort)StringTable.eStrCommon.Common_Text_September; break;
            case 10: nMonth = (ushort)StringTable.eStrCommon.Common_Text_October; break;
            case 11: nMonth = (ushort)StringTable.eStrCommon.Common_Text_November; break;
            case 12: nMonth = (ushort)StringTable.eStrCommon.Common_Text_December; break; 
        }

        strMonth = Singleton<StringTable>.UniqueInstance.GetString(nMonth);

        // The existing text is the template, so the first call fills in the placeholders; a later
        // call formats the already-filled text.
        string oldString = labelString.text;

        // When true, the month goes into {0} and the year into {1}; when false they swap.
        if( bMonthYear )
        {
            labelString.text = string.Format(oldString, strMonth, strYear);
            
        }else
        {
            labelString.text = string.Format(oldString, strYear, strMonth);
        }
    }
}
