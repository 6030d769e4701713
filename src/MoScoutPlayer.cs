/*
 * Fills one scouted-player row and plays its highlight effects. UpdateUI copies the name,
 * position, flag, stat sum, age and both prices from the PlayerInfo, and shows the skill widget
 * only when a skill is set. For best players it either plays the staged reveal coroutine, which
 * ends by starting the repeating slide light, or jumps straight to the final effect with the slide
 * light running. OnEnable restarts the slide light because Unity stops a component's coroutines
 * when its object is deactivated.
 */
using System;
using System.Collections;
using UnityEngine;

public class MoScoutPlayer : MonoBehaviour
{

    public MoPreferedRole role;
    public UILabel labelPlayerName;
    public UITexture flag;
    public UILabel labelPS;
    public UILabel labelAge;
    public MoSkillUi skillUi;
    public UILabel labelCash;
    public UILabel labelPoint;

    public Action<PlayerInfo> onScoutPlayerBuyClick;

    [SerializeField] private GameObject objectEffect;
    [SerializeField] private GameObject objectFirstEffect;
    [SerializeField] private GameObject objectSecondEffect;
    [SerializeField] private GameObject objectLastEffect;
    [SerializeField] private GameObject objectLastEffectSlideLight; // 상급선수 1명에 슬라이드되면서 나타나는 효과 오브젝트
    /// <summary>
    /// Set once the slide light has started, so OnEnable knows to restart it.
    /// </summary>
    private bool fSlideLightEffect = false;
    private PlayerInfo playerInfo;

    public void UpdateUI(PlayerInfo info, bool _fEffect)   // _fEffect : 상품보여주는 이펙트 여부
    {
        playerInfo = info;


        role.SetPosition(info.GetPreferPosition());
        Util.ShortenLabelText(labelPlayerName, info.caConstAttr.sLastName, "...");
        MoFlagUi.Build(flag, info.caConstAttr.nNationality);
        labelPS.text = info.GetStatSum().ToString();
        Util.SetScoreLabelColor(3, ref labelPS, info.GetStatSum());


        labelAge.text = info.caConstAttr.Age.ToString();
        labelCash.text = info.GetScoutCash().ToString();

        int nPlayerSaleRatio, nPlayerSaleRatioBal, nPlayerClubSaleRatio;
        // The displayed point price is the contract price for CONTRACT_TYPE_30. The sale-ratio
        // outputs are not used.
        long nContractPoint = info.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nPlayerSaleRatio, out nPlayerSaleRatioBal, out nPlayerClubSaleRatio);
        labelPoint.text = nContractPoint.ToString("N0");

        // A skill ID of 0 hides the skill widget.
        if (info.nSkillID == 0)
            skillUi.gameObject.SetActive(false);
        else
        {
            skillUi.gameObject.SetActive(true);
            skillUi.id = info.nSkillID;
        }

        //  Best Player 인지 체크하여 줍니다.
        if (info.IsScoutBestPlayer())
        {
            objectEffect.SetActive(true);

            if (_fEffect == true)
            {
                // Coroutines are started by name so they can also be stopped by name, as OnEnable
                // does.
                StartCoroutine("ScoutBestPlayerEffect");
            }
            else
            {
                objectFirstEffect.SetActive(false);
                objectSecondEffect.SetActive(false);
                objectLastEffect.SetActive(true);
                StartCoroutine("SlideLightEffect");
                fSlideLightEffect = true;
            }
        }
        else
        {
            objectEffect.SetActive(false);
        }
    }

    public void OnEnable()
    {
        if (playerInfo != null && playerInfo.IsScoutBestPlayer() && fSlideLightEffect == true)
        {
            StopCoroutine("SlideLightEffect");
            StartCoroutine("SlideLightEffect");
        }
    }

    /// <summary>
    /// The reveal lasts about 0.75 s. The first effect shows alone; at 0.4 s the second fades in
    /// over 0.15 s. At 0.6 s the first is swapped for the last effect while the second fades out,
    /// and at 0.75 s the second is hidden and the slide light begins.
    /// </summary>
    private IEnumerator ScoutBestPlayerEffect()
    {
        objectFirstEffect.SetActive(true);
        objectSecondEffect.SetActive(false);
        objectLastEffect.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        objectSecondEffect.SetActive(true);
        // The zero-duration tween sets alpha to 0 at once, so the next tween fades in from fully
        // transparent.
        TweenAlpha.Begin(objectSecondEffect, 0f, 0f);
        TweenAlpha.Begin(objectSecondEffect, 0.15f, 1f);

        yield return new WaitForSeconds(0.2f);

        objectFirstEffect.SetActive(false);
        objectLastEffect.SetActive(true);
        TweenAlpha.Begin(objectSecondEffect, 0.15f, 0f);

        yield return new WaitForSeconds(0.15f);

        objectSecondEffect.SetActive(false);

        StartCoroutine("SlideLightEffect");
        fSlideLightEffect = true;

        yield break;
    }

    /// <summary>
    /// Loops until stopped. Each pass snaps the light to x -800, sweeps it to x 1280 over one
    /// second, then waits a random 2 to 6 seconds.
    /// </summary>
    private IEnumerator SlideLightEffect()
    {
        while (true)
        {
            TweenPosition.Begin(objectLastEffectSlideLight, 0f, new Vector3(-800f, 0f, -1f));
            TweenPosition.Begin(objectLastEffectSlideLight, 1f, new Vector3(1280f, 0f, -1f));
            yield return new WaitForSeconds(UnityEngine.Random.RandomRange(2f, 6f));
        }
    }

    /// <summary>
    /// Does nothing when no handler is assigned.
    /// </summary>
    public void OnBuyBtnClicked()
    {
        if (onScoutPlayerBuyClick != null)
            onScoutPlayerBuyClick(playerInfo);
    }

    void OnClick()
    {
        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo);
    }
}
