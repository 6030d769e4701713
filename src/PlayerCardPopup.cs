/*
 * Popup that shows a player card. Create instantiates the prefab, and SetData loads the player by
 * id, fills the info, score and grade effect, and stores the grade. EndEffect turns the grade
 * effect on when the grade is below NUM. OnClickOk destroys the popup, and OnDestroy fires
 * onClickEvent, so listeners run whenever the popup is destroyed.
 */
using UnityEngine;

public class PlayerCardPopup : MonoBehaviour
{
    [SerializeField]
    private PlayerCardPopupPlayerInfo playerInfo;

    [SerializeField]
    private PlayerScoreUIAll playerScore;

    [SerializeField]
    private PlayerCardGradeEffect gradeEffect;

    public InstantActionEvent onClickEvent = new InstantActionEvent();

    /// <summary>
    /// NUM means "no effect", so EndEffect does nothing unless SetData found a player.
    /// </summary>
    private TFPlayer.E_PLAYERPACK_GRADE eGrade = TFPlayer.E_PLAYERPACK_GRADE.NUM;

    private void Awake()
    {
        // The effect stays inactive so its Start coroutine does not run until EndEffect activates
        // it.
        if (gradeEffect != null)
        {
            this.gradeEffect.gameObject.SetActive(false);
        }
    }

    public void SetData(int _nPlayerId)
    {
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_nPlayerId);
        if (player != null)
        {
            this.playerInfo.SetData(player);
            this.playerScore.SetData(player);

            if (this.gradeEffect != null)
            {
                this.gradeEffect.SetData(player);
            }

            this.eGrade = player.GetPlayerPackGrade();
            Debug.Log(string.Format("[PlayerCardPopup::SetData] eGrade[{0}]", eGrade));
        }
    }

    private void EndEffect()
    {
        Debug.Log(string.Format("[PlayerCardPopup::EndEffect] start"));

        if (this.eGrade < TFPlayer.E_PLAYERPACK_GRADE.NUM)
        {
            this.gradeEffect.gameObject.SetActive(true);
        }
    }

    private void OnClickOk()
    {
        GameObject.Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        this.onClickEvent.Fire();
    }

    public static PlayerCardPopup Create()
    {
        // The caller gets the component from the new instance and must call SetData on it
        // afterwards.
        var go = Resources.Load("Prefabs/" + "PlayerCardPopup") as GameObject;
        var instance = GameObject.Instantiate(go) as GameObject;

        var self = instance.GetComponent<PlayerCardPopup>();

        return self;
    }
}
