/*
 * Plays a grade banner over a player card. SetData picks the background, text sprite and texture
 * for grades below NORMAL. Start plays a sound, holds for two seconds, fades out and destroys the
 * object.
 */
using System.Collections;
using UnityEngine;

public class MoPlayerCardGradeEffect : MonoBehaviour
{
	[SerializeField] private UISprite spriteBg;

	[SerializeField] private UISprite spriteText;

	[SerializeField] private UITexture textureWhite;

	[SerializeField] private Texture[] textureList;

	private IEnumerator Start()
	{
		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Player_Card02, false);
		// After a 2-second hold, the 0.3-second fade and the destroy delay share a length, so the
		// object is removed just as it becomes invisible.
		yield return new WaitForSeconds(2f);
		TweenAlpha.Begin(((Component)this).gameObject, 0.3f, 0f);
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject, 0.3f);
	}

	public void SetData(TFPlayer _player)
	{
		TFPlayer.E_PLAYERPACK_GRADE playerPackGrade = _player.GetPlayerPackGrade();
		// Grade values index all three arrays, which hold the four grades above NORMAL; textureList
		// must have an entry for each.
		if (playerPackGrade < TFPlayer.E_PLAYERPACK_GRADE.NORMAL)
		{
			string[] bgSprites = new string[4]
			{
				"text_bg_fantastic",
				"text_bg_best",
				"text_bg_verygood",
				"text_bg"
			};
			spriteBg.spriteName = bgSprites[(int)playerPackGrade];
			string[] textSprites = new string[4]
			{
				"text_fantastic",
				"text_best",
				"text_verygood",
				"text_good"
			};
			spriteText.spriteName = textSprites[(int)playerPackGrade];
			spriteText.MakePixelPerfect();
			textureWhite.mainTexture = textureList[(int)playerPackGrade];
			textureWhite.MakePixelPerfect();
		}
	}
}
