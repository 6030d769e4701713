/*
 * Picks the mobile font that suits the current language option. Awake instantiates the mobile font
 * prefab from Resources, parents it under this object and keeps its MobileFontManager. UpdateFont
 * then maps the language to a font index and asks that component to switch. fontIndex remembers
 * the last successful switch, so a repeated call for the same font does nothing.
 */
using UnityEngine;

public class FontManager : MonoSingleton<FontManager>
{
    // webFont 추가시 index 순서 맞춰주세요
    public enum E_TTFFONT
    {
        NEO_GOTHIC = 0,     // 기본 폰트
        NANUM_GOTHIC,       // 기본 폰트 (체코, 터키어)
        TAHOMA,             // 제목 폰트
        TAHOMA_EXTENDED,    // 제목 폰트 (터키, 베트남어)

        NUM
    }
    /// <summary>
    /// Shared text colors, written as 0–255 channel values divided by 255 because Unity's Color
    /// takes floats from 0 to 1.
    /// </summary>
    public class FontColor
    {
        public static Color white = new Color(255.0f/255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        public static Color lightGray = new Color(217.0f / 255.0f, 219.0f / 255.0f, 222.0f / 255.0f);
        public static Color mediumGray = new Color(180.0f/255.0f, 180.0f/255.0f, 180.0f/255.0f);
        public static Color deepGray = new Color(95.0f / 255.0f, 95.0f / 255.0f, 95.0f / 255.0f);
        public static Color darkGray = new Color(51.0f / 255.0f, 51.0f / 255.0f, 51.0f / 255.0f);
        public static Color buttonDisable = new Color(35.0f / 255.0f, 35.0f / 255.0f, 35.0f / 255.0f);
        public static Color green = new Color(0.0f / 255.0f, 200.0f / 255.0f, 30.0f / 255.0f);
        public static Color gray = new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f);
        public static Color yellow = new Color(255.0f / 255.0f, 255.0f / 255.0f, 0.0f / 255.0f);
        public static Color red = new Color(255.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f);
    }

    // font
    private E_TTFFONT fontIndex = E_TTFFONT.NEO_GOTHIC;
    private WebFontManager webFont;
    private MobileFontManager moFont;

    void Awake()
    {
        {
            // If the instantiated object is not a GameObject, moFont stays null and
            // _changeFontMobile never switches anything.
            GameObject mobileFontPref = Instantiate(Resources.Load("Data/font/M_MobileFontManager")) as GameObject;
            if (mobileFontPref != null)
            {
                mobileFontPref.transform.parent = transform;
                moFont = mobileFontPref.GetComponent<MobileFontManager>();
            }
        }
    }

    // 폰트 업데이트
    public void UpdateFont()
    {
        StringTable.eLanguage nLanguage = (StringTable.eLanguage)Singleton<UserManager>.UniqueInstance.optionManager.GetOption(option.E_TYPE.LANGUAGE);
        // Turkish uses NANUM_GOTHIC, Vietnamese uses TAHOMA_EXTENDED, and every other language
        // uses NEO_GOTHIC.
        if (nLanguage == StringTable.eLanguage.Turkey)
        {
            _changeFontMobile(E_TTFFONT.NANUM_GOTHIC);
        }
        else if (nLanguage == StringTable.eLanguage.Vietnamese)
        {
            _changeFontMobile(E_TTFFONT.TAHOMA_EXTENDED);
        }
        else
        {
            _changeFontMobile(E_TTFFONT.NEO_GOTHIC);
        }
    }

    private void _changeFont(E_TTFFONT _index)
    {
        if (fontIndex != _index && webFont != null)
        {
            if (webFont.ChangeFont(_index) == true)
            {
                fontIndex = _index;
            }
        }
    }

    private void _changeFontMobile(E_TTFFONT _index)
    {
        if (fontIndex != _index && moFont != null)
        {
            // fontIndex changes only when the switch reports success, so a failed change is
            // attempted again on the next call.
            if (moFont.ChangeFont(_index) == true)
            {
                fontIndex = _index;
            }
        }
    }
}
