/*
 * Keeps server-sent tuning settings in a map keyed by setting type, which DecodeFrom rebuilds in
 * full, and exposes typed getters plus a multicast UI refresh callback. Integer settings are read
 * from nValue and the team-training settings from sValue. DecodeFrom does not raise the refresh
 * callback, so RefreshUI must be called on its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkModule;

public class TFSettingManager : Singleton<TFSettingManager>
{    
    // UI callback event
    System.Action onRefreshUI;

    /// <summary>
    /// Holds at most one entry per type and is emptied at the start of each decode.
    /// </summary>
    Dictionary<TFSettingType.E_TYPE, TFSettingData> mSetting = new Dictionary<TFSettingType.E_TYPE, TFSettingData>();    

    /// <summary>
    /// The packet holds a 4-byte count followed by that many entries, each a type, an integer value
    /// and a string; a count of zero or less leaves the map empty.
    /// </summary>
    public void DecodeFrom( InPacket iPacket )
    {          
        mSetting.Clear();

        int nCount = (int)iPacket.Decode4();
        for( int i = 0; i < nCount; i++ )
        {
            TFSettingData setting = new TFSettingData();
            setting.eType = (TFSettingType.E_TYPE)iPacket.Decode4();
            setting.nValue = (Int32)iPacket.Decode4();
            setting.sValue = iPacket.DecodeStr();   
            // Indexer assignment lets a repeated type overwrite the earlier entry, where Add would
            // throw.
            mSetting[setting.eType] = setting;
        }             
    }

    #region Refresh UI

    public void AddRefreshDelegate( Action _onAction )
    {
        // Handlers accumulate, so each registration must be matched by DeleteRefreshDelegate with
        // the same delegate to stop it being called.
        onRefreshUI += _onAction;
    }

    public void DeleteRefreshDelegate( Action _onAction )
    {
        onRefreshUI -= _onAction;
    }

    /// <summary>
    /// Does nothing when no handler is registered; otherwise every registered handler runs in the
    /// order it was added.
    /// </summary>
    public void RefreshUI()
    {        
        if (null != onRefreshUI)
          onRefreshUI.Invoke();
    }

    #endregion

    // 일일 친선경기 건수 
    public Int32 GetFriendlyMatchCountPerDay()
    {
       TFSettingData tf = GetTFSetting(TFSettingType.E_TYPE.FRIENDLY_MATCH_PER_DAY);
       if( tf == null )
            F1Logger.Logger.LogError("cannot get GetFriendlyMatchCountPerDay");       
       return tf.nValue;
    }

    // 친선경기 쿨다운 틈
    public Int32 GetFriendlyMatchCooldown()
    {
        TFSettingData tf = GetTFSetting(TFSettingType.E_TYPE.FRIENDLY_MATCH_COOLDOWN);
        if (tf == null)
            F1Logger.Logger.LogError("cannot get GetFriendlyMatchCooldown");
        return tf.nValue;
    }

    public string GetTeamTrainingResetCount()
    {
        TFSettingData tf = GetTFSetting(TFSettingType.E_TYPE.TEAMTRAINING_RESET_MAXCOUNT);
        if (tf == null)
        {
            F1Logger.Logger.LogError("cannot get GetTeamTrainingResetCount");
            // A null return tells callers the setting is missing.
            return null;
        }
        return tf.sValue;
    }

    public string GetTeamTrainingResetCash()
    {
        TFSettingData tf = GetTFSetting(TFSettingType.E_TYPE.TEAMTRAINING_RESET_CASHVALUE);
        if (tf == null)
        {
            F1Logger.Logger.LogError("cannot get GetTeamTrainingResetCash");
            return null;
        }
        return tf.sValue;
    }

    /// <summary>
    /// TryGetValue sets the out value to null when the type is absent, so this returns null instead
    /// of throwing.
    /// </summary>
    public TFSettingData GetTFSetting( TFSettingType.E_TYPE eType )
    {        
        TFSettingData tfSetting = null;
        mSetting.TryGetValue(eType, out tfSetting);
        return tfSetting;
    }
}
