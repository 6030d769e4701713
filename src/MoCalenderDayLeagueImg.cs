using UnityEngine;

/// <summary>
/// Shows up to three competition icons on a day cell, filled from right to left in a fixed order:
/// league, super, cup.
/// </summary>
public class MoCalenderDayLeagueImg : MonoBehaviour {

    public UIAtlas leagueAtlas;
    bool bLeague;
    bool bSuper;
    bool bCup;
    public bool League{
        set{ bLeague = value; }
    }
    public bool Super{
        set{ bSuper = value; }
    }
    public bool Cup{
        set{ bCup = value; }
    }

    public float fLeftMargin = -22.5f;
    /// <summary>
    /// X slots for the first, second and third icon present; an icon's slot depends on how many
    /// came before it.
    /// </summary>
    public float[] imgPosX = new float[]{
        0.5f,
        -39.5f,
        -78.5f,
    };

    /// <summary>
    /// Flags must be set before this call; it adds sprites and does not remove any already there.
    /// </summary>
    public void SetSprite(){
        int _spriteCount = 0;
        if(bLeague){
            CreateSprite("i_league", _spriteCount);
            ++_spriteCount;
        }
        
        if(bSuper){
            CreateSprite("i_super", _spriteCount);
            ++_spriteCount;
        }
        
        if(bCup){
            CreateSprite("i_cup", _spriteCount);
            ++_spriteCount;
        }
    }

    private void CreateSprite(string spriteName, int _spriteCount){
        UISprite _sprite = NGUITools.AddWidget<UISprite>(this.gameObject);
        _sprite.depth = 6;
        _sprite.atlas = leagueAtlas;
        _sprite.spriteName = spriteName;
        _sprite.MakePixelPerfect();
        _sprite.transform.localPosition = new Vector3(imgPosX[_spriteCount], 0.5f, 0f);
    }

    /// <summary>
    /// Clears flags and destroys the icon sprites. Detaching matters because Destroy is deferred,
    /// and old children would otherwise stay in the hierarchy until the frame ends.
    /// </summary>
    public void ClearChild(){
        bLeague = false;
        bSuper = false;
        bCup = false;

        for(int i = this.transform.childCount,i2 = 0; i2 < i; ++i2){
            Transform child = this.transform.GetChild(i2);
            DestroyObject(child.gameObject);
        }
        this.transform.DetachChildren();
    }
}
