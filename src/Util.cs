/*
 * Shared static helpers for the game: scene loading with a loading overlay, message boxes,
 * club-name validation, cost and ordinal formatting, NGUI color, input and layout tweaks, logout
 * and reconnect, and time conversion. Many helpers find scene objects by name or type at call time
 * ("DontDestroyOnLoad", "Anchor", "UI Root (2D)", MoMainbarSetter, LoadingEffect), and several
 * skip their work when the object is absent. The club-name checks collect string-table messages,
 * and CheckInvalidClubName joins them into one OK box through AddMessageBox. LoadLevelConnectError
 * tears down the persistent root built by AddDontDestroyOnLoadObject and resets singletons before
 * it returns to Login. Nested types add a fluent login builder and a scroll-position guard.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;

public class Util
{
    /// <summary>
    /// Compile-time flag; IsEnableFriendlyMatchInTeammanaged combines it with
    /// Config.friendlyMatchEnable, so with true here the config value alone decides the result.
    /// </summary>
    public const bool IsMobile = true;
    public const bool IsWeb = false;

    /// <summary>
    /// Characters that GetSpecialCharacterErrorString rejects in club names. Space is not in the
    /// list because GetErrorListFormClubName reports it with its own message, and letters or digits
    /// of any script pass.
    /// </summary>
    public static char[] sSpecialCharacters = new char[] { '`', '-', '=', '\\', ']', '[', ';', '\'', '.', '/', ',', '~', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '_', '+', '|', '}', '{', ':', '"', '?', '>', '<' };

    /// <summary>
    /// Finds or creates a single persistent root named "DontDestroyOnLoad" and parents go under it.
    /// LoadLevelConnectError can then drop every such object at once by destroying that root.
    /// </summary>
    public static void AddDontDestroyOnLoadObject(GameObject go)
    {
        GameObject root = GameObject.Find("DontDestroyOnLoad");
        if (root == null)
        {
            root = new GameObject("DontDestroyOnLoad");
            GameObject.DontDestroyOnLoad(root);
        }
        GameObject.DontDestroyOnLoad(go);
        go.transform.parent = root.transform;
    }

    /// <summary>
    /// Returns true for exactly the six achievement types listed below and false for every other
    /// value.
    /// </summary>
    public static bool IsDisabledAchievement(Constant.E_ACHIEVEMENT_TYPE type)
    {
        switch (type)
        {
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_COLLECT_OF_YELLOW_RED_CARDS_IN_THE_LEAGUE:
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_FRIENDLY_MATCH_WIN_AWAY:
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_GOAL_OF_PENALTY_KICK:
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_BLOCKED_OUT_PENALTY_KICK:
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_BY_GOAL_CON:
            case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_SQUAD_AVERAGE_AGE:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Shifts 1 left by a and keeps only the low byte: a = 3 gives 8, a = 7 gives 128, and a = 8
    /// already gives 0, so only 0–7 yield a set bit.
    /// </summary>
    public static byte BuildMask(int a)
    {
        return (byte)(1 << a);
    }

    public static uint Min(uint a, uint b)
    {
        return a < b ? a : b;
    }

    public static uint Max(uint a, uint b)
    {
        return a > b ? a : b;
    }

    //값 + 앤드포인트
    public static int Clamp(int _value, int _min, int _max)
    {
        // The minimum is tested first, so when _min exceeds _max the result is _min: Clamp(4, 5,
        // 3) returns 5.
        return (_value <= _min) ? _min : ((_value >= _max) ? _max : _value);
    }

    public static bool IsInside(int _value, int _min, int _max)
    {
        // Inclusive on both ends: IsInside(5, 0, 5) is true.
        return _min <= _value && _value <= _max;
    }

    //계증순환
    public static int CircleIndex(int _value, int _min, int _max)
    {
        // Wraps by one step only, not by modulo: with range 0–4, -1 becomes 4 and 5 becomes 0, but
        // 7 also becomes 0 rather than 2.
        if (_value < _min)
        {
            _value = _max;
        }
        else if (_value > _max)
        {
            _value = _min;
        }
        return _value;
    }

    public static void UpdateGiftCount()
    {
        // Walks from scene object "3_Etc" to its child "3_GiftCount" and asks its GiftCount to
        // refresh; nothing happens when "3_Etc" is absent.
        GameObject mainBarObject = GameObject.Find("3_Etc");

        if (mainBarObject != null)
        {
            GameObject giftCountObject = mainBarObject.transform.FindChild("3_GiftCount").gameObject;

            if (giftCountObject != null)
            {
                GiftCount giftCount = giftCountObject.GetComponent<GiftCount>();
                if (giftCount != null)
                {
                    giftCount.SetGiftCount();
                }
            }
        }
    }

    public static void LoadingEffect(float _destroyTime = 0f)
    {
        // Only one overlay is shown at a time: an existing LoadingEffect is left as it is, and the
        // prefab is spawned only when none is found.
        LoadingEffect effect = UnityEngine.Object.FindObjectOfType(typeof(LoadingEffect)) as LoadingEffect;
        if (effect == null)
        {
            GameObject newEffect = null;
            newEffect = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/M_LoadingEffect")) as GameObject;
            // A positive _destroyTime schedules removal after that many seconds; the default 0
            // leaves the overlay in place until DeleteLoadingEffect removes it.
            if (newEffect != null && _destroyTime > 0f)
            {
                UnityEngine.Object.Destroy(newEffect, _destroyTime);
            }
        }
    }

    public static void DeleteLoadingEffect()
    {
        LoadingEffect[] effect = UnityEngine.Object.FindObjectsOfType(typeof(LoadingEffect)) as LoadingEffect[];
        if (effect != null)
        {
            foreach (LoadingEffect destroyEffect in effect)
            {
                // Destroy is deferred to the end of the frame, so deactivating first hides the
                // overlay immediately.
                destroyEffect.gameObject.SetActive(false);
                GameObject.Destroy(destroyEffect.gameObject);
            }
        }
    }


    public static void LoadLevel(string _name)
    {
        // Frees assets that are no longer referenced before the scene switch.
        Resources.UnloadUnusedAssets();

        List<string> visibleLoadingEffectExceptSceneNameList = new List<string>()
        {
            "Login",
            "CreateUser",
            "CreateUserGuestLogin",
        };

        // Trace: from "Login" to "Main" loads synchronously with no overlay, and any scene to
        // "Login" does the same. "Main" to any scene outside the list shows the overlay and loads
        // asynchronously.
        bool isException = visibleLoadingEffectExceptSceneNameList.Contains(Application.loadedLevelName);
        bool isTo = visibleLoadingEffectExceptSceneNameList.Contains(_name);

        // Login 으로 로딩된거면 로딩을 사용안한다.
        if (isException && _name == "Main")
        {
            Application.LoadLevel(_name);
            return;
        }
        if (isTo)
        {
            Application.LoadLevel(_name);
            return;
        }

        LoadingEffect();
        Application.LoadLevelAsync(_name);
    }

    public static int GetOnlyNumber(string s)
    {
        try
        {
            // Strips every non-digit, including a minus sign, so "Lv.12a" gives 12 and "-7" gives
            // 7. No digits left, null input, or more digits than an int can hold all throw into
            // the catch, which returns int.MaxValue.
            string digits = Regex.Replace(s, "\\D", string.Empty);
            return Convert.ToInt32(digits);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(string.Format("[Util::GetOnlyNumber] s[{0}] ex[{1}]", s, ex));
            return int.MaxValue;
        }
    }

    public static string GetLeagueName(Constant.LEAGUE_TYPE _type)
    {
        // Indexed by the LEAGUE_TYPE value, so only values 0–3 are valid; any other value throws
        // IndexOutOfRangeException.
        int[] nLeagueStringIndex = {
			150000,     // 1부
			150001,     // 2부
			150002,     // 3부
			150003,     // 하위 리그
		};

        return Singleton<StringTable>.UniqueInstance.GetString(nLeagueStringIndex[(int)_type]);
    }

    public static bool IsDebugBuild
    {
        get { return Debug.isDebugBuild; }
    }

    public static Color Color32(int _r, int _g, int _b, int _a)
    {
        // Each channel is divided by 255 with no clamping: 255 maps to 1.0 and 128 to about 0.502.
        return new Color(_r / 255.0f, _g / 255.0f, _b / 255.0f, _a / 255.0f);
    }

    public static Color Color24(int _r, int _g, int _b)
    {
        // Same mapping as Color32, with alpha fixed at 1.
        return new Color(_r / 255.0f, _g / 255.0f, _b / 255.0f, 1.0f);
    }

    public static bool IsValidID(string str)
    {
        return true;
    }

    public static bool IsValidPWD(string str)
    {
        return true;
    }

    public static bool IsValidManagerName(string str)
    {
        string _ban;
        // Reuses the club-name check of TFPermanentData, so manager names are held to the same
        // banned-word rules as club names.
        if (Singleton<TFPermanentData>.UniqueInstance.IsValidClubName(str, out _ban) == false)
        {
            return false;
        }
        else
            return true;
    }

    public static string GetBanErrorString(string str)
    {
        string _ban;
        if (Singleton<TFPermanentData>.UniqueInstance.IsValidClubName(str, out _ban) == false)
        {
            // The offending word, wrapped in parentheses, fills the format of string-table entry
            // 31002.
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(31002), '(' + _ban + ')');
        }
        return string.Empty;
    }

    public static string GetSpecialCharacterErrorString(string str)
    {
        //특수문자 유효성 체크
        int nIdx = str.IndexOfAny(sSpecialCharacters);
        // Only the first special character found is reported: "a#b!" yields "(#)".
        if (nIdx != -1)
        {
            return string.Format(Singleton<StringTable>.UniqueInstance.GetString(31001), '(' + str[nIdx].ToString() + ')');
        }
        return string.Empty;
    }

    public static bool CheckInvalidClubName(string clubName)
    {
        // Returns true when the name passes every check. Otherwise it joins the messages with
        // newlines into one OK box and returns false.
        List<string> errorList = GetErrorListFormClubName(clubName);

        if (errorList == null || errorList.Count == 0) return true;
        string error = errorList[0];
        for (int i = 1; i < errorList.Count; ++i)
        {
            error += '\n' + errorList[i];
        }

        AddMessageBox(error, MessageBox.TYPE.OK);
        return false;
    }

    private static List<string> GetErrorListFormClubName(string str)
    {
        // Every check runs, so one name can collect several messages, in this order: empty, longer
        // than 14, contains a space, banned word, special character. For example, "my club!" gets
        // both the space message and the special-character message.
        List<string> errorList = new List<string>();
        //입력 안했을 시
        if (string.IsNullOrEmpty(str))
        {
            errorList.Add(Singleton<StringTable>.UniqueInstance.GetString(31004));
        }
        // 14자 이내
        if (str.Length > 14)
        {
            // Fourteen characters are allowed; the fifteenth triggers this message.
            errorList.Add(Singleton<StringTable>.UniqueInstance.GetString(31003));
        }
        // 공백 안됨
        if (str.Contains(" "))
        {
            errorList.Add(Singleton<StringTable>.UniqueInstance.GetString(31000));
        }
        //금지단어
        string banError = GetBanErrorString(str);
        if (!string.IsNullOrEmpty(banError))
        {
            errorList.Add(banError);
        }

        string specialError = GetSpecialCharacterErrorString(str);
        if (!string.IsNullOrEmpty(specialError))
        {
            errorList.Add(specialError);
        }
        return errorList;
    }

    public static bool IsValidIP(string strIP)
    {
        return true;
    }

    public static bool IsValidPort(string sPort)
    {
        return true;
    }

    public static bool IsEnableGuestLogin()
    {
        return true;
    }

    public static bool IsEnableFriendlyMatchInTeammanaged()
    {
        return IsMobile && Config.friendlyMatchEnable;
    }

    public static void UpdateUI()
    {
        // Does nothing when no MoMainbarSetter is in the scene.
        var _mainbar = UnityEngine.Object.FindObjectOfType(typeof(MoMainbarSetter)) as MoMainbarSetter;
        if (_mainbar != null)
        {
            _mainbar.UpdateUI();
        }
    }

    public static void UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER _eType, int _nDelta)
    {
        // Passes the type and delta to the main bar with false as the third argument, and is
        // skipped when the bar is absent.
        var _mainbar = UnityEngine.Object.FindObjectOfType(typeof(MoMainbarSetter)) as MoMainbarSetter;
        if (_mainbar != null)
        {
            _mainbar.UpdateUIUserInfoSetter(_eType, _nDelta, false);
        }
    }

    static public void AddMessageBox(string _sMsg, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null, Action<bool> _ActiveCallBack = null)
    {
        // A null or empty message shows no box and calls no callback.
        if (string.IsNullOrEmpty(_sMsg)) return;

        // The type is cast by numeric value, so MessageBox.TYPE and MoMessageBox.TYPE must keep
        // matching values. Wrapping the callbacks gives the box non-null actions even when the
        // caller passes none. The title is string 1.
        MoMessageBox.Create((MoMessageBox.TYPE)_type, StringTable.Get(1), _sMsg, string.Empty,
                        () =>
                        {
                            if (null != _OkCallBack)
                            {
                                _OkCallBack();
                            }
                        },
                        () =>
                        {
                            if (null != _CancelCallBack)
                            {
                                _CancelCallBack();
                            }
                        },
                        _ActiveCallBack);
    }

    static public void AddMessageBox(int _nStringId, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null, Action<bool> _ActiveCallBack = null)
    {
        AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(_nStringId), _type, _OkCallBack, _CancelCallBack, _ActiveCallBack);
    }

    public static void AddMessageBox(Protocol.ERRORCODE error)
    {
        // Shows the enum's name, or its number when the value is not a named member.
        Util.AddMessageBox("ErrorCode = " + error, MessageBox.TYPE.OK);
    }

    public static void AddMessageBox(ErrorCode.E_TYPE _type)
    {
        // The string id is the negated enum value: a type whose value is -40 looks up string 40.
        Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(-(int)(_type)), MessageBox.TYPE.OK);
    }

    public static void AddMessageBoxWithImg(string _sMsg, string strImgName, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null)
    {
        // Forwards to the plain message box with no active-state callback.
        AddMessageBox(_sMsg, _type, _OkCallBack, _CancelCallBack, null);
    }

    static public void AddMessageBoxWithImg(int _nStringId, string strImgName, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null)
    {
        AddMessageBoxWithImg(Singleton<StringTable>.UniqueInstance.GetString(_nStringId), strImgName, _type, _OkCallBack, _CancelCallBack);
    }

    static public void AddCostMessageBox(string _sMsg, string strImageName, int _nCash, int _nPoint, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null, Action<bool> _ActiveCallBack = null, string _sTitle = null)
    {
        // Unlike AddMessageBox, an empty message still creates a box. A null title falls back to
        // string 1, and SetCostData runs after Set with the same message plus the image name and
        // the cash and point amounts.
        MoMessageBox messageBox = MoMessageBox.Create();
        messageBox.Set((MoMessageBox.TYPE)_type, _sTitle == null ? StringTable.Get(1) : _sTitle, _sMsg, string.Empty,
                        () =>
                        {
                            if (null != _OkCallBack)
                            {
                                _OkCallBack();
                            }
                        },
                        () =>
                        {
                            if (null != _CancelCallBack)
                            {
                                _CancelCallBack();
                            }
                        },
                        _ActiveCallBack);

        messageBox.SetCostData(_sMsg, strImageName, _nCash, _nPoint);
    }

    static public void AddCostMessageBox(int _nStringId, string strImageName, int _nCash, int _nPoint, MessageBox.TYPE _type = MessageBox.TYPE.OK, Action _OkCallBack = null, Action _CancelCallBack = null)
    {
        AddCostMessageBox(Singleton<StringTable>.UniqueInstance.GetString(_nStringId), strImageName, _nCash, _nPoint, _type, _OkCallBack, _CancelCallBack);
    }

    static public void DisplayDialog(string _name, string _s)
    {
    }

    static public void Error(string _sTitle, string _sDesc)
    {
        // Logs the title and description joined by one space before calling DisplayDialog.
        F1Logger.Logger.LogError(string.Format("{0} {1}", _sTitle, _sDesc));
        DisplayDialog(_sTitle, _sDesc);
    }

    public static void AddCheatBox()
    {
        // One console at a time, under the anchor in front of the screen like the message box;
        // its input takes the typed command at once.
        if (UnityEngine.Object.FindObjectOfType(typeof(CheatMessage)) != null)
        {
            return;
        }
        GameObject objCheat = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/M_CheatMessage"));
        // The parent is the UIAnchor found by GetAnchor. Reparenting keeps the world scale, which
        // is why local scale is reset to one on the next line.
        objCheat.transform.parent = GetAnchor().transform;
        objCheat.transform.localScale = Vector3.one;
        objCheat.transform.localPosition = new Vector3(0f, 0f, -700f);
        objCheat.GetComponent<CheatMessage>().message.selected = true;
    }

    public static Vector3 GetNGUIWidgetSize(GameObject obj)
    {
        // Widget bounds are measured relative to obj and then scaled by its local scale: bounds of
        // 100×40 with scale 2 give 200×80.
        return Vector3.Scale(NGUIMath.CalculateRelativeWidgetBounds(obj.transform).size, obj.transform.localScale);
    }

    public static void AddChildWithLocality(Transform _parent, Transform _child)
    {
        // If the child is already parented here, nothing changes.
        if (_child.parent == _parent)
            return;

        Vector3 localPosition = _child.localPosition;
        Vector3 localScale = _child.localScale;
        Quaternion localRotation = _child.localRotation;

        // Setting parent keeps the world pose and rewrites the local values, so the saved locals
        // are written back to keep the child's offset relative to its new parent.
        _child.parent = _parent;

        _child.localPosition = localPosition;
        _child.localScale = localScale;
        _child.localRotation = localRotation;
    }

    public static void ShortenLabelText(UILabel _label, string _text, string _replacingPostfix = "...")
    {
        // An empty text clears the label and skips shortening.
        if (string.IsNullOrEmpty(_text)) { _label.text = string.Empty; return; }

        int length = _text.Length;
        int subt = 1;                   // subtraction

        _label.text = _text;
        // Each pass drops one character and appends the postfix, until NGUI's processedText equals
        // the text set, meaning it fits without clipping or wrapping. If nothing fits, the loop
        // stops once length reaches 0, leaving only the postfix.
        while (length >= subt && _label.processedText != _label.text)
        {
            length -= subt;
            _label.text = _text.Substring(0, length) + _replacingPostfix;
        }
    }

    public static void SetSafeActive(GameObject _go, bool _active)
    {
        // activeSelf is the object's own flag, so an object that is set active under an inactive
        // parent counts as already active and is left alone.
        if (_go.activeSelf == _active) return;

        _go.SetActive(_active);
    }

    public static int[] SplitInt(string s, char c)
    {
        string[] sArr = s.Split(c);
        List<int> dataList = new List<int>();

        for (int i = 0; i < sArr.Length; ++i)
        {
            // Empty fields are skipped, and fields that fail to parse are logged and dropped:
            // "1,,x,3" split on ',' gives [1, 3].
            if (false == string.IsNullOrEmpty(sArr[i]))
            {
                try
                {
                    int ndata = int.Parse(sArr[i]);
                    dataList.Add(ndata);
                }
                catch (Exception ex)
                {
                    Debug.LogError("[Util::SplitInt] ex " + ex);
                }
            }
        }

        return dataList.ToArray();
    }

    //최대 세자릿수로 반올림 시키고 15,000이면 15K 150,000이면 150K
    public static string GetCostLabelString(int nCost)
    {
        int nChargedCost = nCost;
        int nMoneyDigits = nChargedCost.ToString().Length;
        //세자릿수로 반올리림기
        if (nMoneyDigits > 3)
        {
            // Rounds to three significant digits: 1,234,567 has 7 digits, is divided by 10^4 to
            // 123.4567, rounded to 123 and scaled back to 1,230,000.
            nChargedCost = (Mathf.RoundToInt(nChargedCost / Mathf.Pow(10, nMoneyDigits - 3))) * (int)Mathf.Pow(10, nMoneyDigits - 3);
        }

        string moneyDisplay = nChargedCost.ToString("N0");
        //천단위 구분 콤마를 쩜으로 바꾸어준다.
        moneyDisplay = moneyDisplay.Replace(",", ".");

        //"."이 3번째 문자보다 먼저 나오는지 체크한다. (0.1str, 11.1str, 100.1str 일 떄만 체크한다.) 
        if ((moneyDisplay.IndexOf(".") >= 0) && moneyDisplay.IndexOf(".") < 3)
        {
            // Here the first group has one or two digits, so up to four characters are kept and
            // trailing zeros and a bare dot are trimmed. "1.230.000" becomes "1.23", and "15.000"
            // goes to "15.0", then "15.", then "15".
            moneyDisplay = moneyDisplay.Substring(0, Mathf.Min(4, moneyDisplay.Length));

            while ((moneyDisplay.LastIndexOf(".") >= 0) && (moneyDisplay.LastIndexOf("0") == moneyDisplay.Length - 1))
            {
                moneyDisplay = moneyDisplay.Remove(moneyDisplay.Length - 1);
            }

            //"."만 남아 있는 경우에는 "."이 들어가지 않도록 처리한다.
            if (moneyDisplay.LastIndexOf(".") == moneyDisplay.Length - 1)
            {
                moneyDisplay = moneyDisplay.Remove(moneyDisplay.Length - 1);
            }
        }
        else
        {
            // A three-digit first group is already the whole figure to show: "150.000" keeps
            // "150", and 999 stays "999".
            moneyDisplay = moneyDisplay.Substring(0, Mathf.Min(3, moneyDisplay.Length));
        }

        // Suffix thresholds use the rounded nChargedCost, so 999,600 rounds to 1,000,000 and
        // shows "1M".
        if (nChargedCost >= 1000000000)
        {
            return string.Format("{0}B", moneyDisplay);
        }
        else if (nChargedCost >= 1000000)
        {
            return string.Format("{0}M", moneyDisplay);
        }
        else if (nChargedCost >= 1000)
        {
            return string.Format("{0}K", moneyDisplay);
        }
        return moneyDisplay;
    }

    public static string GetCostLabelStringMK(int nCost)
    {
        // Truncates rather than rounds: 1,200,000 gives "1M200K", 2,000,000 gives "2M0K" and
        // 50,999 gives "50K".
        if (nCost >= 1000000)
        {
            //ex) 5,050,000 => 5M 50K
            return string.Format("{0:N0}M{1}K", (nCost / 1000000), ((nCost % 1000000) / 1000));
        }
        else if (nCost >= 1000)
        {
            //ex) 50,000 => 50K
            return string.Format("{0}K", ((nCost % 1000000) / 1000));
        }
        //ex) 500 => 500
        return nCost.ToString();
    }

    public static string GetMobileCostLabelStringMK(int nCost)
    {
        // Below 10,000 the plain number is returned, so 9,999 stays "9999".
        if (nCost < 10000)
        {
            return nCost.ToString();
        }

        string cost = nCost.ToString();

        string suffix = string.Empty;
        int prefix = 0;
        // prefix is the count of leading digits that form the whole K or M part; postCost holds
        // the rest of the digits.
        if (nCost >= 10000000)
        {
            prefix = cost.Length - 6;
            suffix = "M";
        }
        else if (nCost >= 10000)
        {
            prefix = cost.Length - 3;
            suffix = "K";
        }

        string preCost = cost.Substring(0, prefix);
        string postCost = cost.Substring(prefix, cost.Length - prefix);

        int preLength = preCost.Length;

        // Four digits are kept, truncated and not rounded: 12,345 gives "12.34K", 999,999 gives
        // "999.9K", 1,234,567 gives "1234K" and 12,345,678 gives "12.34M".
        if (preLength == 4)
        {
            return string.Format("{0}{1}", preCost, suffix);
        }
        else
        {
            return string.Format("{0}.{1}{2}", preCost, postCost.Substring(0, 4 - preLength), suffix);
        }
    }

    public static string GetOrdinalSuffix(int _number)
    {
        string sSuffix = "th";
        // A tens digit of 1 forces "th" for 11–13 and 111–113; otherwise the units digit decides,
        // so 21 gives "st" and 102 gives "nd". Negative numbers leave a negative remainder and so
        // get "th".
        int nOrder = (_number / 10) % 10;
        if (nOrder != 1)
        {
            switch (_number % 10)
            {
                case 1: sSuffix = "st"; break;
                case 2: sSuffix = "nd"; break;
                case 3: sSuffix = "rd"; break;
                default: break;
            }
        }
        return sSuffix;
    }

    public static string GetOrdinalString(int _number)
    {
        return _number + GetOrdinalSuffix(_number);
    }

    public static string GetOrdinalString(int _number, string _format)
    {
        // The number is formatted, but the suffix is still chosen from the raw value, so "D3" on 1
        // gives "001st".
        return _number.ToString(_format) + GetOrdinalSuffix(_number);
    }

    public static void EnableInputForNGUI(bool fTouchEnable)
    {
        Camera[] pArrCameraArray = Camera.allCameras;

        for (int i = 0; i < pArrCameraArray.Length; ++i)
        {
            UICamera pUICamera = pArrCameraArray[i].GetComponent<UICamera>();

            if (null != pUICamera)
            {
                // On iPhone and Android the flag drives touch input, and elsewhere it drives mouse
                // input; keyboard input follows the flag on every platform. Camera.allCameras
                // lists only enabled cameras, so a disabled UI camera keeps its settings.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    //PC외에는 모두 터치로 처리함, 안드로이드, IOS 모두
                    pUICamera.useTouch = fTouchEnable;
                }
                else
                {
                    pUICamera.useMouse = fTouchEnable;
                }
                pUICamera.useKeyboard = fTouchEnable;
            }
        }
    }

    public static void SetLabelFontColor(GameObject _obj, Color _color)
    {
        UILabel[] labelList = _obj.GetComponentsInChildren<UILabel>();

        for (int i = 0; i < labelList.Length; ++i)
        {
            // GetComponentsInChildren without includeInactive skips inactive objects, and labels
            // that carry DontChangeColor keep their color.
            if (null == labelList[i].GetComponent<DontChangeColor>())
            {
                labelList[i].color = _color;
            }
        }
    }

    public static void SetSpriteColor(GameObject _obj, Color _color)
    {
        UISprite[] spriteList = _obj.GetComponentsInChildren<UISprite>();

        for (int i = 0; i < spriteList.Length; ++i)
        {
            // Same rule as SetLabelFontColor, applied to sprites.
            if (null == spriteList[i].GetComponent<DontChangeColor>())
            {
                spriteList[i].color = _color;
            }
        }
    }

    // _type values for SetScoreLabelColor: 2 for one category's sum, 3 for the sum of all attributes.
    public static class ScoreGrade
    {
        public const int SubStatScore = 2;
        public const int PpScore = 3;
    }

    public static class ScoreType
    {
        /// <summary>
        /// Shares the value 3 with PpScore, so passing it to SetScoreLabelColor selects the
        /// all-attribute thresholds.
        /// </summary>
        public const int FACILITY = 3;
    }

    public static void SetScoreLabelColor(int _type, ref UILabel _label, int _nData)
    {
        // Thresholds scale with the number of attributes: 90/80 for type 1, 540/480 for type 2 and
        // 1620/1440 for type 3. These match GetScoreString with _nCount 1, 6 and 18. Any other
        // _type leaves the color unchanged.
        if (_type == 3)
        {
            if (_nData >= 1620)
                _label.color = FontManager.FontColor.red;
            else if (_nData >= 1440)
                _label.color = FontManager.FontColor.yellow;
            else
                _label.color = FontManager.FontColor.white;
        }
        else if (_type == 2)
        {
            if (_nData >= 540)
                _label.color = FontManager.FontColor.red;
            else if (_nData >= 480)
                _label.color = FontManager.FontColor.yellow;
            else
                _label.color = FontManager.FontColor.white;
        }
        else if (_type == 1)
        {
            if (_nData >= 90)
                _label.color = FontManager.FontColor.red;
            else if (_nData >= 80)
                _label.color = FontManager.FontColor.yellow;
            else
                _label.color = FontManager.FontColor.white;
        }
    }

    public static string DecodeString(byte[] _bytes, params System.Text.Encoding[] _encodingS)
    {
        // Picks the first encoding whose preamble (byte-order mark) starts the bytes and decodes
        // what follows it. An encoding with an empty preamble matches any input and ends the
        // search there. With no match, all bytes are decoded with the first encoding, so at least
        // one encoding must be passed.
        for (int i = 0; i < _encodingS.Length; ++i)
        {
            System.Text.Encoding _encoding = _encodingS[i];

            byte[] pre = _encoding.GetPreamble();
            bool bDecoded = true;

            // Input shorter than the preamble cannot carry it.
            if (_bytes.Length < pre.Length)
            {
                bDecoded = false;
            }
            else
            {
                for (int j = 0; j < pre.Length; ++j)
                {
                    if (pre[j] != _bytes[j])
                    {
                        bDecoded = false;
                        break;
                    }
                }

                if (bDecoded)
                {
                    return _encoding.GetString(_bytes, pre.Length, _bytes.Length - pre.Length);
                }
            }
        }

        return _encodingS[0].GetString(_bytes);
    }

    public static string GetPlayerFullName(int _nPlayerId)
    {
        // Returns the first and last name joined by one space, or an empty string for an unknown
        // id.
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_nPlayerId);
        if (player != null)
        {
            return string.Format("{0} {1}", player.caConstAttr.sFirstName, player.caConstAttr.sLastName);
        }
        return string.Empty;
    }

    public static string GetCombineString(params string[] strList)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < strList.Length; i++)
        {
            // Append ignores null strings, so null entries add nothing.
            sb.Append(strList[i]);
        }

        return sb.ToString();
    }

    public static string GetScoreString(int _nScore, int _nCount = 1)
    {
        // Wraps the score in NGUI color tags, with bounds scaled by _nCount. For 3 values: below
        // 240 is white, below 270 is yellow, and anything higher is red.
        if (_nScore < _nCount * 80)
        {
            return string.Format("[FFFFFF]{0}[-]", _nScore);
        }
        else if (_nScore < _nCount * 90)
        {
            return string.Format("[FFFF00]{0}[-]", _nScore);
        }
        return string.Format("[FF0000]{0}[-]", _nScore);
    }

    public static string DictionaryToString(Dictionary<string, string> dic)
    {
        StringBuilder sb = new StringBuilder();

        bool first = true;
        // Builds "k1=v1;k2=v2" in the dictionary's enumeration order; an empty dictionary gives an
        // empty string.
        foreach (KeyValuePair<string, string> pair in dic)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                sb.Append(";");
            }
            sb.AppendFormat("{0}={1}", pair.Key, pair.Value);
        }
        return sb.ToString();
    }

    public static void CreateManagerInfoPopup()
    {
        GameObject managerClubPopup = null;

        // Reuses the popup already under "Anchor" or instantiates the prefab; either way it is
        // reparented and placed at z -100.
        Transform anchor = GameObject.Find("Anchor").transform;
        if (anchor.FindChild("ManagerInfoPopup") == null)
        {
            managerClubPopup = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ManagerInfoPopup")) as GameObject;
        }
        else
        {
            managerClubPopup = anchor.FindChild("ManagerInfoPopup").gameObject;
        }

        managerClubPopup.transform.parent = anchor;
        managerClubPopup.transform.localScale = Vector3.one;
        managerClubPopup.transform.localPosition = new Vector3(0, 0, -100);
        // Instantiated copies carry a "(Clone)" name suffix, and renaming lets the FindChild
        // lookup reuse this popup on the next call.
        managerClubPopup.name = "ManagerInfoPopup";
    }

    public static void CreateMatchResultPopup()
    {
        GameObject managerClubPopup = null;

        // Same reuse-or-create pattern as CreateManagerInfoPopup, placed at z -200 under the
        // popup's own name.
        Transform anchor = GameObject.Find("Anchor").transform;
        if (anchor.FindChild("MatchResultPopup") == null)
        {
            managerClubPopup = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MatchResultPopup")) as GameObject;
        }
        else
        {
            managerClubPopup = anchor.FindChild("MatchResultPopup").gameObject;
        }

        managerClubPopup.transform.parent = anchor;
        managerClubPopup.transform.localScale = Vector3.one;
        managerClubPopup.transform.localPosition = new Vector3(0, 0, -200);
        managerClubPopup.transform.name = "MatchResultPopup";
    }

    public static void CreatePlayerInfoPopup()
    {
        // Spawns a new popup on every call, with no parent and no reuse check.
        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PlayerInformation/Panel_PlayerInformation"));
    }

    public static bool IsWingPosition(Position _pos)
    {
        // Returns true for the eight positions listed below and false for all others.
        switch (_pos)
        {
            case Position.RB:
            case Position.LDM:
            case Position.RDM:
            case Position.LM:
            case Position.RM:
            case Position.LAM:
            case Position.RAM:
            case Position.LB:
                return true;

            default:
                return false;
        }
    }

    //앵커 찾기
    public static UIAnchor GetAnchor()
    {
        GameObject anchor = GameObject.Find("UI Root (2D)");
        if (anchor == null)
        {
            Util.DisplayDialog("PopupManager", "root is null");
            return null;
        }

        // Searches the root and its active descendants for the first UIAnchor. If either lookup
        // fails, it returns null after calling DisplayDialog, so callers must handle null.
        UIAnchor uianchor = anchor.GetComponentInChildren<UIAnchor>();
        if (uianchor == null)
        {
            Util.DisplayDialog("PopupManager", "anchor is null");
            return null;
        }

        return uianchor;
    }

    public static void Logout()
    {
        // Signs out of Facebook only if a session exists, then removes the saved "autoLogin"
        // preference if present.
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }

        if (PlayerPrefs.HasKey("autoLogin"))
        {
            PlayerPrefs.DeleteKey("autoLogin");
        }
    }

    public static void LogoutAndLoadLevelConnectError()
    {
        Logout();
        LoadLevelConnectError();
    }

    public static void LoadLevelConnectError()
    {
        // Order matters: the network layer is reset and the persistent root from
        // AddDontDestroyOnLoadObject is destroyed with all its children. Then singletons are
        // reset, tracking is turned off and a collection is forced before loading Login, which
        // LoadLevel opens synchronously with no overlay.
        NetInterface.Reset();
        GameObject dontDestroyOnLoad = GameObject.Find("DontDestroyOnLoad");
        if (dontDestroyOnLoad != null)
        {
            UnityEngine.Object.Destroy(dontDestroyOnLoad);
        }

        SingletonManager.UniqueInstance.Reset();
        Fiksu.SetAppTrackingEnabled(false);
        GC.Collect();
        LoadLevel("Login");
    }

    public static DateTime ToCSharpTime(long deltaTime)
    {
        // Treats the value as seconds since the Unix epoch. The result has Kind Unspecified with
        // no time-zone conversion, so 86,400 gives midnight one day after the epoch.
        return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(Convert.ToDouble(deltaTime));
    }

    public static DateTime StrTimeToDateTime(string _strTime)
    {
        // Expects at least 14 digits: year (4), then month, day, hour, minute and second (2 each).
        // A shorter string throws ArgumentOutOfRangeException, and non-digits throw
        // FormatException.
        int nYear = int.Parse(_strTime.Substring(0, 4));
        int nMonth = int.Parse(_strTime.Substring(4, 2));
        int nDay = int.Parse(_strTime.Substring(6, 2));
        int nHour = int.Parse(_strTime.Substring(8, 2));
        int nMinute = int.Parse(_strTime.Substring(10, 2));
        int nSecond = int.Parse(_strTime.Substring(12, 2));
        return new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
    }

    /// <summary>
    /// Fluent login builder: FacebookAuth stores credentials in NetworkManager, Server records the
    /// endpoint, and Run starts the prerequisite steps. Server must be called before Run, or the
    /// connect uses a null address and port 0.
    /// </summary>
    public class AllInOneLogin
    {
        private string _ip;
        private ushort _port;

        public AllInOneLogin()
        {
        }

        public AllInOneLogin FacebookAuth(string sID, Constant.E_ACCOUNT_TYPE eAccountType, string sAccessToken)
        {
            MonoSingleton<FacebookController>.UniqueInstance.Create();

            MonoSingleton<NetworkManager>.UniqueInstance.SetAuthenInfo(sID, eAccountType, sAccessToken);
            return this;
        }

        public AllInOneLogin Server(string _ip, ushort _port)
        {
            this._ip = _ip;
            this._port = _port;
            return this;
        }

        public void Run()
        {
            // The connection waits until PrerequisiteProcess reports back through _OnEnd.
            PrerequisiteProcess.Run(_OnEnd);
        }

        void _OnEnd(string _error)
        {

            if (string.IsNullOrEmpty(_error))
            {
                MonoSingleton<NetworkManager>.UniqueInstance.ConnectLogin(_ip, _port);
            }
            else
            {
                // A non-empty error aborts the login by throwing from the callback instead of
                // connecting.
                throw new System.InvalidOperationException(_error);
            }
        }
    }

    /// <summary>
    /// Saves a panel's scroll position when created and puts it back on Dispose, for use in a using
    /// block around code that rebuilds the list.
    /// </summary>
    public struct ScopedScrollValueRestore : IDisposable
    {
        UIScrollBar scrollBar;
        UIDraggablePanel draggablePanel;
        float scrollValue;
        float scrollSizeLimit;

        public ScopedScrollValueRestore(UIDraggablePanel _panel, float _scrollSizeLimit)
        {
            draggablePanel = _panel;
            // The vertical bar is preferred; the horizontal bar is used only when there is no
            // vertical one.
            scrollBar = _panel.verticalScrollBar ?? _panel.horizontalScrollBar;
            if (scrollBar == null)
            {
                Debug.LogError("No scrollbar");
            }

            scrollValue = scrollBar.scrollValue;
            scrollSizeLimit = _scrollSizeLimit;
        }

        public void Dispose()
        {
            Restore();
        }

        public void Restore()
        {
            // When the bar size is past the limit, the scroll goes to 0 instead of the saved
            // value. Subtracting float.Epsilon leaves any normal limit unchanged, so with limit 1
            // a bar size of exactly 1 still restores the saved value.
            scrollBar.scrollValue = scrollBar.barSize > scrollSizeLimit - float.Epsilon ? 0 : scrollValue;
        }
    }
}
