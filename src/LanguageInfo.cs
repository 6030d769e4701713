/*
 * Keeps the client's table of selectable languages, each with a display name, an on flag and a
 * country id. The manager fills a fixed default list when it is constructed. A server packet may
 * then switch entries on or off by language type, and Find looks entries up by type, returning the
 * first match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageInfo
{
    public StringTable.eLanguage eType;
    public string strLanguage;

    public bool isOn;
    public int countryId;   //회원국(디바이스 국가코드와 동일)

    public LanguageInfo(StringTable.eLanguage _eType, string _strLanguage, bool _isOn, int _countryId)
    {
        eType = _eType;
        strLanguage = _strLanguage;
        isOn = _isOn;
        countryId = _countryId;
    }
}

public class LanguageInfoManager
{
    public List<LanguageInfo> languageInfoList = new List<LanguageInfo>();

    public LanguageInfoManager()
    {
        InitLanguageInfo();
    }

    private void InitLanguageInfo()
    {
        // Clearing first keeps a repeated call from duplicating entries.
        languageInfoList.Clear();
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.ENG_TDP,					"English",		true,	9999));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.THA,						"ภาษาไทย",		true,	188));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.KOR,						"한국어",		false,	167));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.BAHASA_Indonesia,			"Bahasa",		true ,	160));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Vietnamese,					"tiếng Việt",	false,	192));

        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.France,						"Français",		true,   18));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Spain,						"Español",		false,   45));
		languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Portugal,					"Português",	false,   38));
		languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Turkey,						"Türkçe",		false,	48));
		languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Italy,						"Italiano",		false,	27));
		languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Russia,						"Русский",		false,	40));
        // Shares its display name with Spain; the two entries are told apart only by eType.
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.SouthAmerica,				"Español",		false, 52));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Brazil,						"Portuguese",	false, 54));
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Deutsch,					"Deutsch",		false, 21));
        // The display name is passed through ArabicFixer.Fix before it is stored, rather than used
        // as written.
        languageInfoList.Add(new LanguageInfo(StringTable.eLanguage.Arabic,						ArabicSupport.ArabicFixer.Fix("العربية", true, false),			false, 111));
    }

    public void DecodeLangugeInfoList(NetworkModule.InPacket iPacket)
    {
        // Packet layout: a 4-byte count, then for each entry a 4-byte language type and a 1-byte
        // flag; languages not listed keep their current isOn.
        int count = (int)iPacket.Decode4();

        for (int i = 0; i < count; ++i)
        {
            StringTable.eLanguage eType = (StringTable.eLanguage)iPacket.Decode4();
            bool isOn = iPacket.DecodeBoolean();

			LanguageInfo info = languageInfoList.Find((LanguageInfo temp) => { return temp.eType == eType; });
			// An unknown type is only logged; its bytes were already read, so the following
			// entries stay aligned.
			if (info == null)
			{
				F1Logger.Logger.Log(string.Format("DecodeLangugeInfoList, Cannot Find String {0}", eType));
				continue;
			}
			
            info.isOn = isOn;
        }
    }

    public LanguageInfo Find(StringTable.eLanguage eType)
    {
        return languageInfoList.Find((LanguageInfo lang) => { return lang.eType == eType; });
    }
}
