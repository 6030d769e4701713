/*
 * Points one bitmap UIFont's dynamic font at one of several TrueType fonts loaded from Resources.
 * Init must run first: it loads the UIFont component from a prefab and fills three of the four
 * font slots.
 */
using UnityEngine;
public class WebFontManager
{    
    //----------------------------------------------
    //               Member Variable
    //----------------------------------------------
    private UIFont neoGothic20;
    private Font[] TTFfont = new Font [4];

    //----------------------------------------------
    //               Invoke Method
    //----------------------------------------------
    public void Init()
    {
        neoGothic20 = ( ( GameObject ) Resources.Load( "Data/font/Evsavo Gothic B_20" ) ).GetComponent<UIFont>();
        TTFfont[0] = Resources.Load( "Data/font/ttf/Evsavo Gothic B_0" ) as Font;
        TTFfont[1] = Resources.Load( "Data/font/ttf/NANUMGOTHICBOLD" ) as Font;
        TTFfont[2] = Resources.Load( "Data/font/ttf/tahoma" ) as Font;

        // Only the UIFont and the first two fonts are checked here. The third font can be missing
        // without an error.
        if( neoGothic20 == null || TTFfont[0] == null || TTFfont[1] == null )
        {
            Util.Error( "FontManager", "font is null" );
            return;
        }
    }

    public bool ChangeFont( FontManager.E_TTFFONT index )
    {
        // Returns false when the chosen slot holds no font. Slot 3 is never loaded by Init, so
        // that slot always returns false.
        if( TTFfont[( int ) index] == null )
            return false;

        neoGothic20.dynamicFont = TTFfont[( int ) index];
        return true;
    }


}
