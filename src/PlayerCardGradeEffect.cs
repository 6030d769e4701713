/*
 * Shows a grade banner for a newly shown player card. SetData picks the background sprite, text
 * sprite and texture by grade index. Start runs as a coroutine once the object is active: it plays
 * a sound, waits 2 seconds, then fades out over 0.3 seconds. The object is destroyed when the fade
 * ends.
 */
using System.Collections;

using UnityEngine;

public class PlayerCardGradeEffect : MonoBehaviour
{
    [SerializeField]
    private UISprite spriteBg;

    [SerializeField]
    private UISprite spriteText;

    [SerializeField]
    private UITexture textureWhite;

    [SerializeField]
    private Texture[] textureList;

    private IEnumerator Start()
    {
        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Player_Card02, false);

        yield return new WaitForSeconds(2);

        TweenAlpha.Begin(this.gameObject, 0.3f, 0);

        // The destroy delay equals the tween duration, so the object is removed just as it reaches
        // zero alpha.
        GameObject.Destroy(this.gameObject, 0.3f);
    }

    public void SetData(TFPlayer _player)
    {
        TFPlayer.E_PLAYERPACK_GRADE eGrade = _player.GetPlayerPackGrade();
        // Grades at or above NUM change nothing. The grade value indexes four-entry arrays, so
        // only 0 to 3 are in range, and textureList needs an entry for each grade used.
        if (eGrade < TFPlayer.E_PLAYERPACK_GRADE.NUM)
        {
            string[] strBgList = new string[4]
            {
                "text_bg_fantastic",
                "text_bg_best",
                "text_bg_verygood",
                "text_bg",
            };
            spriteBg.spriteName = strBgList[(int)eGrade];

            string[] strTextList = new string[4]
            {
                "text_fantastic",
                "text_best",
                "text_verygood",
                "text_good",
            };
            spriteText.spriteName = strTextList[(int)eGrade];
            spriteText.MakePixelPerfect();

            textureWhite.mainTexture = textureList[(int)eGrade];
            textureWhite.MakePixelPerfect();
        }
    }

}
