/*
 * Loads localized strings and answers lookups by numeric id. LoadString fetches the ENG and
 * ENG_TDP files and sets isLoaded from the reported error. InitCurLanguage then reads the language
 * option, downloads that language's file if it has no table yet, and switches curLanguage once the
 * file arrives. GetString falls back to ENG_TDP when the current language has no table, and to ENG
 * when the key is missing. It returns "UNKNOWN" on any failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkModule;


public class StringTable : Singleton<StringTable>
{
	/// <summary>
	/// The lowercased member names form the file names, so ENG_TDP loads
	/// text/string_eng_tdp_mobile.txt and renaming a member changes which file is fetched. END
	/// marks that no download is in progress.
	/// </summary>
	public enum eLanguage
	{
        DEBUG = 0,
		ENG = 1,
		ENG_TDP = 2,
		THA = 3,
		KOR = 4,
		BAHASA_Indonesia = 5,
		Vietnamese = 6,
		France = 7,
		Spain = 8,
		Portugal = 9,
		Arabic = 10,
		Turkey = 11,
		Italy = 12,
		Russia = 13,
		SouthAmerica = 14,
		Brazil = 15,
		Deutsch = 16,
		END = 17,
	}

	// Month names for PvPStringYearMonth, which keeps the id in a ushort: January 60101 to December 60112.
	public enum eStrCommon
	{
		Common_Text_January = 60101,
		Common_Text_February,
		Common_Text_March,
		Common_Text_April,
		Common_Text_May,
		Common_Text_June,
		Common_Text_July,
		Common_Text_August,
		Common_Text_September,
		Common_Text_October,
		Common_Text_November,
		Common_Text_December,
	}

	// Individual EXP training result messages. The callers negate the value and read that string,
	// the key Util.AddMessageBox(ErrorCode.E_TYPE) reads for the same code.
	public static class eSTRID
	{
		public const int ERRORCODE_12400_1400 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_PLAYER;
		public const int ERRORCODE_12400_1401 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAININGID;
		public const int ERRORCODE_12400_1402 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_PLAYER_STATUS;
		public const int ERRORCODE_12400_1403 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_COOLTIME_LIMIT;
		public const int ERRORCODE_12400_1404 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_TRAINING_ROOM;
		public const int ERRORCODE_12400_1405 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_POINT;
		public const int ERRORCODE_12400_1406 = (int)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH;
		public const int ERRORCODE_12400_1500 = (int)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NO_COOLTIME;
		public const int ERRORCODE_12400_1501 = (int)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID;
		public const int ERRORCODE_12400_1502 = (int)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAINING_ID;
		public const int ERRORCODE_12400_1503 = (int)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_DB_UPDATE_FAIL;
		public const int ERRORCODE_12400_1504 = (int)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH;
		public const int ERRORCODE_12400_1600 = (int)ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_DUPLICATE;
		public const int ERRORCODE_12400_1601 = (int)ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID;
		public const int ERRORCODE_12400_1602 = (int)ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_DB_INSERT_FAIL;
		public const int ERRORCODE_12400_1603 = (int)ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH;
		// Titles of the shop's web payment popups.
		public const int STR_POPUP_SUBMENU_PAYMENT = 60201;
		public const int STR_POPUP_SUBMENU_MOBILECHARGING = 60202;
	}

	public eLanguage curLanguage = eLanguage.ENG_TDP;
    /// <summary>
    /// Holds the language whose file is being fetched, or END when no download is in flight.
    /// </summary>
    public eLanguage downloadingLanguage = eLanguage.END;
	/// <summary>
	/// One id-to-text table per language. A language appears here only after its whole file has
	/// parsed, so a failed parse leaves it absent.
	/// </summary>
	private Dictionary<eLanguage, Dictionary<int, string>> m_mTranslationTable = new Dictionary<eLanguage, Dictionary<int, string>>();
    private LanguageInfoManager languageInfoMgr = new LanguageInfoManager();

    public bool isLoaded { get; internal set; }

    public List<LanguageInfo> LanguageInfoList { get { return languageInfoMgr.languageInfoList; } }

	public StringTable()
	{
        isLoaded = false;
		curLanguage = eLanguage.ENG_TDP;	
	}

    public static string Get(int id)
    {
        return Singleton<StringTable>.UniqueInstance.GetString(id);
    }

	public void LoadString(System.Action<string> _callback)
	{
        DlcUtil.SeriesDownloaderSkip seriesDownloader = new DlcUtil.SeriesDownloaderSkip();
        string fmtText = "text/string_{0}_mobile.txt";
        // Loops over ENG and then ENG_TDP only. The copy of the loop variable gives each callback
        // its own language; without it, every callback would see the value left after the loop
        // ends.
        for (eLanguage format = eLanguage.ENG; format <= eLanguage.ENG_TDP; ++format)
        {
            string text = string.Format(fmtText, format.ToString().ToLower());
            eLanguage languageForDelegate = format;
            seriesDownloader.Add(text, request => _OnLoadString(languageForDelegate, request?.text));
        }

        // _OnEndLoadString sets isLoaded from the error string it is given. _OnLoadString returns
        // a non-empty one only when ENG_TDP fails.
        seriesDownloader.OnEnd(_OnEndLoadString, _callback)
                        .Run();
	}

    private string _OnLoadString(eLanguage _language, string text)
	{
        string error = string.Empty;

        try
		{
			Dictionary<int, string> stringTableData = new Dictionary<int, string>();

			int nID = 0;
			// Rows end with '~' and split the id from the text with '|'; the segment after the
			// last '~' is ignored. For example, "100|Hi~101|Bye~" gives the rows "100|Hi" and
			// "101|Bye", and the trailing empty segment is skipped.
			string[] strRows = text.Split (new char[]{'~'});

			for(int i = 0 ; i < strRows.Length - 1; i++)
			{
				string[] strID_Value = strRows[i].Split('|');
			
				// Rows without exactly one '|', or with an empty id or text, are skipped silently,
				// so a '|' inside the text drops that row.
				if( strID_Value.Length != 2 || string.IsNullOrEmpty(strID_Value[0]) || string.IsNullOrEmpty(strID_Value[1]) )
					continue;
				
				// A non-numeric id throws here and a repeated id throws at Add below. Either way,
				// the catch discards the whole language, not just the row.
				nID = Convert.ToInt32(strID_Value[0]);
				string strValue = strID_Value[1];

				strValue = strValue.Replace("\\n", "\n");

                if (string.IsNullOrEmpty(strValue) == false)
                {
                    if (_language == eLanguage.Arabic)
                    {
                        // Arabic text is passed through ArabicFixer before it is stored, so
                        // lookups return the fixed form.
                        strValue = ArabicSupport.ArabicFixer.Fix(strValue, true, false);
                    }

                    stringTableData.Add(nID, strValue);
                }
			}

			F1Logger.Logger.Log(string.Format("[StringTable::_LoadString] [{0}]", _language));

            m_mTranslationTable.Add(_language, stringTableData);
		}
		catch(Exception e)
		{
            string message = string.Format("[StringTable::_LoadString] \n [{0}] \n {1}", _language, e.Message);

            // Only an ENG_TDP failure is returned as an error. Other languages are only logged,
            // and the method still returns an empty string.
            if (_language == eLanguage.ENG_TDP)
            {
                error = message;
            }

			F1Logger.Logger.LogError(message);
		}

        return error;
	}

    private void _OnEndLoadString(string _error)
    {
        isLoaded = string.IsNullOrEmpty(_error);
    }

    public void InitCurLanguage()
    {
        // Does nothing until LoadString has succeeded, since the fallback tables may be missing.
        if (isLoaded == false)
            return;
        
        var beforeLanguage = curLanguage;

        curLanguage = (eLanguage)Singleton<UserManager>.UniqueInstance.optionManager.GetOption(option.E_TYPE.LANGUAGE);

        var info = languageInfoMgr.Find(curLanguage);
        // An unknown or disabled language resets both the current and the previous language to
        // ENG_TDP.
        if (info == null || !info.isOn)
        {
            beforeLanguage = curLanguage = eLanguage.ENG_TDP;
        }


        if( m_mTranslationTable.ContainsKey(curLanguage) == false )
        {
            // curLanguage keeps its previous value while the file downloads, so lookups keep
            // working; _OnEndDownloadLanaguage switches it on success.
            downloadingLanguage = curLanguage;
            curLanguage = beforeLanguage;
            DownloadLanguage();
        }
        else
        {
            Singleton<UserManager>.UniqueInstance.optionManager.ApplyLanguage();
        }

    }

    private void DownloadLanguage()
    {
        // No loading effect is shown on the Login scene. _OnEndDownloadLanaguage uses the same
        // test, so showing and deleting the effect stay paired.
        if (Application.loadedLevelName != "Login")
            Util.LoadingEffect(0f);

        string fmtText = "text/string_{0}_mobile.txt";
        // Uses the same naming rule as LoadString: Russia fetches text/string_russia_mobile.txt.
        string text = string.Format(fmtText, downloadingLanguage.ToString().ToLower());
        Singleton<DlcManager>.UniqueInstance.Request(text, request => _OnEndDownloadLanaguage(request));
    }

    private void _OnEndDownloadLanaguage(IDlcRequest _request)
    {
        if (Application.loadedLevelName != "Login")
            Util.DeleteLoadingEffect();

        using (_request)
        {
            if (string.IsNullOrEmpty(_request.error))
            {
                // If this parse fails, curLanguage still switches below, and GetString then falls
                // back to ENG_TDP because no table exists for it.
                _OnLoadString(downloadingLanguage, _request?.text);

                curLanguage = downloadingLanguage;
                downloadingLanguage = eLanguage.END;

                Singleton<UserManager>.UniqueInstance.optionManager.EffectuateOption(option.E_TYPE.LANGUAGE);
            }
            else
            {
                F1Logger.Logger.LogError($"StringTable, Fail Download, {downloadingLanguage} - {_request.error}");
                downloadingLanguage = eLanguage.END;
            }
        }
    }

    public void SetOptionComboBox(ComboBoxFlag _comboBox, int _nValue)
	{
        // 0 is DEBUG; here it is treated as unset and replaced by ENG_TDP.
        if(_nValue == 0)
        {
            _nValue = (int)eLanguage.ENG_TDP;
        }

		_comboBox.DeleteItem();

        // Only enabled languages are listed. The entry whose type equals _nValue is marked
        // selected; if that language is disabled, no entry is.
        for (var i = 0; i < languageInfoMgr.languageInfoList.Count; ++i)
        {
            var languageInfo = languageInfoMgr.languageInfoList[i];
            if (languageInfo.isOn)
            {
                _comboBox.AddItemFlag((int)languageInfo.eType, languageInfo.strLanguage, languageInfo.countryId, _nValue == (int)languageInfo.eType);
            }
        }
	}

    /// <summary>
    /// Fixed lookup from language to country id. ENG and ENG_TDP share one value, and DEBUG, END or
    /// any unlisted value gives 0.
    /// </summary>
    public int GetCountryId(StringTable.eLanguage _eLanguage) {
        switch(_eLanguage)
        {
        case StringTable.eLanguage.ENG:
            return 9999;
        case StringTable.eLanguage.ENG_TDP:
                return 9999;
        case StringTable.eLanguage.THA:
            return 188;
        case StringTable.eLanguage.KOR:
            return 167;
        case StringTable.eLanguage.BAHASA_Indonesia:
            return 160;
        case StringTable.eLanguage.Vietnamese:
            return 192;
        case StringTable.eLanguage.France:
            return 18;

        case StringTable.eLanguage.Spain:
            return 45;

        case StringTable.eLanguage.Portugal:
            return 38;

        case StringTable.eLanguage.Arabic:
            return 111;

        case StringTable.eLanguage.Turkey:
            return 48;

        case StringTable.eLanguage.Italy:
            return 27;

        case StringTable.eLanguage.Russia:
            return 40;

        case StringTable.eLanguage.SouthAmerica:
            return 52;

        case StringTable.eLanguage.Brazil:
            return 54;
            
        case StringTable.eLanguage.Deutsch:
            return 21;

        default:
            return 0;

        } // end switch
    }

	public string GetString(int uKey)
	{
		try
		{
	        var language = curLanguage;
            if (m_mTranslationTable.ContainsKey(curLanguage) == false)
            {
                // 번역문이 없으니까 영문으로 보여줌.
                language = eLanguage.ENG_TDP;
            }

			// A key missing from the chosen table falls back to ENG, not ENG_TDP. If ENG also
			// lacks the key, or was never loaded, the indexer throws and the catch returns
			// "UNKNOWN".
			if( m_mTranslationTable[language].ContainsKey(uKey) )
				return m_mTranslationTable[language][uKey];
            else
				return m_mTranslationTable[StringTable.eLanguage.ENG][uKey];
		} 
		catch(Exception e)
		{
            LogUnknownId(uKey, e.Message);
			return "UNKNOWN";
		}
	}

	/// <summary>
	/// Tries the current language, then ENG, and returns false with a null string when neither has
	/// the key. Unlike GetString, it has no ENG_TDP fallback for a missing current table.
	/// </summary>
	public bool TryGetString(int uKey, out string @string)
	{
		var language = StringTable.eLanguage.ENG;
		return m_mTranslationTable[curLanguage].TryGetValue(uKey, out @string)
			|| m_mTranslationTable[language].TryGetValue(uKey, out @string);
	}

    private void LogUnknownId(int id, string error)
    {
        F1Logger.Logger.LogWarning(String.Format("ex[{0}] Can't find string , key[{1}]", error, id));
    }

    public void DecodeLangugeInfoList(InPacket iPacket)
    {
        languageInfoMgr.DecodeLangugeInfoList(iPacket);
    }

}
