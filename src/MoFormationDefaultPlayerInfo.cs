/*
 * Fills a player detail panel from a PlayerInfo: identity, photo, flag, body data, stat sums with
 * score colouring, preferred role, and the penalty for playing away from the preferred position.
 * Set with null hides every part through valueVisible, which also cancels and resets the photo and
 * flag.
 */
using UnityEngine;


public class MoFormationDefaultPlayerInfo : UnityEngine.MonoBehaviour
{
    [SerializeField]
    LargePlayerPhotoUi      playerPhoto;
    /// <summary>
    /// This field hides the inherited Object.name, so inside this class "name" refers to the label,
    /// not to the GameObject's name.
    /// </summary>
    [SerializeField]
    UILabel                 name;
    
    [SerializeField]
    UILabel                 playerScore;
    [SerializeField]
    UILabel                 attack;
    [SerializeField]
    UILabel                 defense;
    [SerializeField]
    UILabel                 pnm;

    [SerializeField]
    GameObject              rolePenaltyRoot;
    [SerializeField]
    RolePenaltyMark         paneltyMark;
    [SerializeField]
    UILabel                 penalty;
    [SerializeField]
    UISprite                penaltyArrow;

    [SerializeField]
    MoPreferedRole          role;
    [SerializeField]
    MoFlagUi                flag;

    [SerializeField]
    UILabel                 height;
    [SerializeField]
    UILabel                 weight;
    [SerializeField]
    UILabel                 age;
    [SerializeField]
    MoFormationDefaultPlayerFoot foot;
    [SerializeField]
    UILabel                 bodyType;

    public  PlayerInfo      info;

    public bool valueVisible
    {
        set
        {
            // One list toggles all the plain widgets together. A widget added to the panel must
            // also be added here, or it keeps its old state when the panel is hidden.
            _SetVisibleComponent( value, new MonoBehaviour[]{name, 
                playerPhoto, playerScore, attack, defense, pnm, 
                role, flag, height, weight, age, bodyType} );
            foot.valueVisible = value;
            rolePenaltyRoot.SetActive( value );
            if (!value) {
                flag.Cancle();
                flag.Reset();
                playerPhoto.Cancle();
                playerPhoto.Reset();
            }
        }
    }

    public void Set(PlayerInfo _info)
    {
        info = _info;
        if (info == null)
        {
            valueVisible = false;
            return;
        }

        // Showing everything first lets _ShowRolePenalty, which runs last, decide whether the
        // penalty group is visible.
        valueVisible = true;

        // Find player's constattr, varattr
        F1SimulationEngine.TFPlayerConstAttr ca = _info.caConstAttr;
        

        UILabelExtension.ShortenNameText(name, ca.sFirstName, ca.sLastName, "...");
        // The photo and flag are cancelled and reset before their new id is assigned, so state
        // left from a previous player is cleared first.
        playerPhoto.Cancle();
        playerPhoto.Reset();
        playerPhoto.id = ca.nPlayerID;
        foot.Set(ca.nPreferredFoot);
        flag.Cancle();
        flag.Reset();
        flag.id = ca.nNationality;

        height.text = ca.nHeight.ToString() + "cm";
        weight.text = ca.nWeight.ToString() + "kg";
        bodyType.text = _info.GetBodyTypeString();
        
        age.text = ca.Age.ToString();
        
        F1SimulationEngine.TFPlayerVarAttr va = _info.caVarAttr;

        playerScore.text = va.GetStatSum().ToString();
        Util.SetScoreLabelColor(3, ref playerScore, va.GetStatSum());
        
        attack.text = va.GetOffenseStatSum().ToString();
        Util.SetScoreLabelColor(2, ref attack, va.GetOffenseStatSum());
        
        defense.text = va.GetDefenseStatSum().ToString();
        Util.SetScoreLabelColor(2, ref defense, va.GetDefenseStatSum());
        
        pnm.text = va.GetPMStatSum().ToString();
        Util.SetScoreLabelColor(2, ref pnm, va.GetPMStatSum());

        role.SetPosition( (Position)_info.caConstAttr.nPreferPosition1 );

        _ShowRolePenalty( _info );
    }

    void _SetVisibleComponent(bool visible, params UnityEngine.MonoBehaviour[] _uiS)
    {
        for( int index = 0; index < _uiS.Length; index++)
            _uiS[index].gameObject.SetActive( visible );
    }

    void _ShowRolePenalty( PlayerInfo _info ){

        var presentPosition = _info.GetPreferPosition();
        var currentPosition = _info.Position;
        var permanent = Singleton<TFPermanentData>.UniqueInstance;
        // The penalty and the level both come from the preferred and current positions. The local
        // penalty variable shadows the field, which is why the label is reached as this.penalty
        // below.
        var penalty = permanent.GetRolePenalty(presentPosition, currentPosition);

        var level = permanent.GetRolePenaltyLevel(presentPosition, currentPosition);

        // Level _0 means no penalty and hides the group. Otherwise the mark shows the level and
        // the label shows the value negated, so 15 becomes "-15%".
        if( level == TFRolePenaltyLevel._0 ){
            rolePenaltyRoot.SetActive(false);
            return;
        }
        else{
            rolePenaltyRoot.SetActive(true);
            paneltyMark.Show(level);
            this.penalty.text = string.Format("-{0}%", penalty);
        }
    }
}
