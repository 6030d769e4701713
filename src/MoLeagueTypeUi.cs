/*
 * Shows a league type icon on a sprite. Setting leagueType picks a sprite name from a table by the
 * type's integer value and the configured size column, and it deactivates the whole object when
 * the name is empty.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class MoLeagueTypeUi : MonoBehaviour
{
    enum Size
    {
        Normal,
        Large,
    }

    /// <summary>
    /// Rows are indexed by the integer value of Constant.LEAGUE_TYPE and columns by Size, Normal
    /// first and then Large. The last row holds empty names, so a type that maps to it hides the
    /// icon.
    /// </summary>
    static readonly string[,] _spriteNameTable = new string[,]
    {
        {"i_league",    "i_league_s"},

        {"i_cup",       "i_cup_s"},

        {"i_super",     "i_super_s"},
       
        {"i_friend",    "i_f"},

        {string.Empty,  string.Empty},
    };

    public Constant.LEAGUE_TYPE leagueType
    {
        set
        {
            var spriteName = string.Empty;
            try
            {
                // A type or size outside the table throws an index exception, which is caught
                // below, so it also yields an empty name and a hidden icon.
                spriteName = _spriteNameTable[(int)value, (int)size];
            }
            catch
            {
                spriteName = string.Empty;
            }

            var canView = string.IsNullOrEmpty(spriteName) == false;

            sprite.spriteName = spriteName;
            this.gameObject.SetActive(canView);
        }
    }

    void Awake()
    {
        if (null == sprite)
        {
            sprite = this.GetComponent<UISprite>();
        }

    }

    [SerializeField]
    UISprite sprite;

    [SerializeField]
    Size size;
}
