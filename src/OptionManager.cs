/*
 * Keeps game options as two maps keyed by option type: the values taken from the server and the
 * values the player is editing. A packet fills both identically; SetOption changes only the edited
 * map and applies the effect at once, IsChange compares the two, SyncOption makes the stored map
 * match the edited one, and ResetOption does the reverse. EncodeInto writes the edited values out,
 * and a type missing from either map reads as a built-in default.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionManager
{
    Dictionary< option.E_TYPE, int > m_mDBOption = new Dictionary< option.E_TYPE, int >();
    Dictionary< option.E_TYPE, int > m_mClientOption = new Dictionary< option.E_TYPE, int >();

    public OptionManager()
    {
    }

    public void DecodeFrom( NetworkModule.InPacket iPacket )
    {
        m_mDBOption.Clear();
        m_mClientOption.Clear();

        int nCount = (int)iPacket.Decode4();
        F1Logger.Logger.Log( string.Format( "[OptionManager::DecodeFrom] nCount[{0}]", nCount ) );

        for( int i = 0; i < nCount; ++ i )
        {                                
            option.E_TYPE eType = (option.E_TYPE)iPacket.Decode4();                    
            int nOption = (int)iPacket.Decode4();                    

            // A type repeated in the packet keeps its last value.
            m_mDBOption[ eType ] = nOption;
            m_mClientOption[ eType ] = nOption;
        }
    }

    public void EncodeInto( NetworkModule.OutPacket oPacket )
    {
        // Layout is a 4-byte count followed by a 4-byte type and 4-byte value per entry, matching
        // what DecodeFrom reads.
        oPacket.Encode4( m_mClientOption.Count );
        foreach( KeyValuePair<option.E_TYPE, int> iterator in m_mClientOption )
        {
            oPacket.Encode4( (uint)iterator.Key );
            oPacket.Encode4( (uint)iterator.Value );
        }
    }

    // Set/Get
    public void    SetOption( option.E_TYPE _eType, int _nValue )
    {
        m_mClientOption[ _eType ] = _nValue;

        EffectuateOption( _eType );
    }

    void    SetOptionDB( option.E_TYPE _eType, int _nValue )
    {
        m_mDBOption[ _eType ] = _nValue;
    }

    public int     GetOption( option.E_TYPE _eType )
    {
        if( m_mClientOption.ContainsKey( _eType ) )
        {
            return m_mClientOption[ _eType ];
        }
        return   GetInitValue( _eType );
    }

    public  int     GetOptionDB( option.E_TYPE _eType )
    {
        if( m_mDBOption.ContainsKey( _eType ) )
        {
            return     m_mDBOption[ _eType ];
        }
        return   GetInitValue( _eType );
    }

    int GetInitValue( option.E_TYPE _eType )
    {
        switch( _eType )
        {
        // Defaults: both volumes 50, FULL screen, ENG language, notifications 0, and 0 for any
        // other type.
        case    option.E_TYPE.BGM:                    return     50;    
        case    option.E_TYPE.EFFECT_SOUND:            return     50;
        case    option.E_TYPE.SCREEN:                return    (int)option.E_SCREEN_TYPE.FULL;
        case    option.E_TYPE.LANGUAGE:                return    (int)StringTable.eLanguage.ENG;
        case    option.E_TYPE.NOTIFICATIONS:        return     0;

        default:
            return 0;
        }
    }

    /// <summary>
    /// Applies volumes, screen and language after login; NOTIFICATIONS is not applied here.
    /// </summary>
    public void EffectuateOptionPostLogin()
    {
        EffectuateOption( option.E_TYPE.BGM );
        EffectuateOption( option.E_TYPE.EFFECT_SOUND );
        EffectuateOption( option.E_TYPE.SCREEN );
        EffectuateOption( option.E_TYPE.LANGUAGE );
    }

    public void EffectuateOption( option.E_TYPE _eType )
    {
        switch( _eType )
        {
        // Volumes are passed as the stored integer, 50 by default. SCREEN takes no action here,
        // and types not listed are ignored.
        case    option.E_TYPE.BGM:                
            MonoSingleton<SoundManager>.UniqueInstance.SetVolume( Sound.E_TYPE.BGM, GetOption( _eType ) );
            break;

        case    option.E_TYPE.EFFECT_SOUND:         
            MonoSingleton<SoundManager>.UniqueInstance.SetVolume( Sound.E_TYPE.EFFECT_SOUND, GetOption( _eType ) );
            break;

        case    option.E_TYPE.SCREEN:               
            break;

        case    option.E_TYPE.LANGUAGE:            
            Singleton<StringTable>.UniqueInstance.InitCurLanguage();
            break;
        }
    }

    public void ApplyLanguage()
    {
        List<GameObject> rootObjs = new List<GameObject>();
        UIRoot root = (UIRoot)GameObject.FindObjectOfType( typeof(UIRoot) );
        if ( root != null )
        {
            rootObjs.Add( root.gameObject );
        }

        FriendInfoMgr fMgr = FriendInfoMgr.instance;
        if ( fMgr != null )
        {
            rootObjs.Add( fMgr.gameObject );
        }

        for ( int i = 0; i < rootObjs.Count; ++i )
        {
            // DontRequireReceiver lets objects without a TextLocalize method be skipped without an
            // error.
            rootObjs[i].BroadcastMessage( "TextLocalize", SendMessageOptions.DontRequireReceiver );
        }

        MonoSingleton<FontManager>.UniqueInstance.UpdateFont();
    }


    // 중복값 체크
    public  bool IsChange()
    {
        // Walks every type from BGM up to MAX by incrementing the enum, so it assumes the types
        // between them are contiguous; a type missing from both maps compares equal through its
        // default.
        for( option.E_TYPE eType = option.E_TYPE.BGM; eType < option.E_TYPE.MAX; eType ++ )
        {
            if( GetOption( eType ) != GetOptionDB( eType ) )
            {
                return true;
            }
        }
        return false;
    }

    public  void    SyncOption()
    {
        for( option.E_TYPE eType = option.E_TYPE.BGM; eType < option.E_TYPE.MAX; eType ++ )
        {
            SetOptionDB( eType, GetOption( eType ) );
        }
    }

    public void    ResetOption()
    {
        F1Logger.Logger.Log( string.Format( "[OptionManager::ResetOption] start" ) );
        // 서버와 클라이언트 값을 일치 시킵니다.
        for( option.E_TYPE eType = option.E_TYPE.BGM; eType < option.E_TYPE.MAX; eType ++ )
        {
            // Copies each stored value back into the edited map and applies it, undoing unsaved
            // changes.
            SetOption( eType, GetOptionDB( eType ) );
            EffectuateOption( eType );
        }
    }

    public static string ClientVersionString()
    {
        return string.Format( "Ver. {0}", Config.strVersion );
    }
}
