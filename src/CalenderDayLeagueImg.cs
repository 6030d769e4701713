/*
 * Builds the row of league icons shown on one calendar day. Callers set the bLeague, bSuper and
 * bCup flags and then call SetSprite, which adds one sprite for each flag that is set; each sprite
 * gets a box collider and a league tooltip. iSpriteNum counts the icons added since the last
 * ClearChild and decides each icon's slot, so icons fill in from right to left. ClearChild resets
 * the flags and the counter and removes every child, so the day can be filled again.
 */
using UnityEngine;

/// <summary>
/// 리그 아이콘 CalenderDayLeagueImg
/// </summary>
public class CalenderDayLeagueImg : MonoBehaviour
{
	private UISprite		spriteLeague;
	private UISprite		spriteChamps;
	private UISprite		SpriteCup;
	private int				iSpriteNum = 0;

	public bool bLeague				= false;
	public bool bSuper				= false;
	public bool bCup				= false;

	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	/// <summary>
	/// 달력 데이 아이템에 포함 될 리그 스프라이트타입 결정 함수
	/// </summary>
	/// <param name="league">League.</param>
	public void SetSprite( SingleLeague league )
	{
		// The flags are checked in a fixed order, so the league icon takes the rightmost slot,
		// then super, then cup.
		if( bLeague )
		{
			CreateSprite( "i_league" , league );
		}

		if( bSuper )
		{
			CreateSprite( "i_super" , league );
		}
		
		if( bCup )
		{
			CreateSprite( "i_cup", league );
		}
	}

	/// <summary>
	/// 자식들을 모두 제거 해주는 함수
	/// </summary>
	public void ClearChild()
	{
		bLeague = false;
		bSuper		= false;
		bCup		= false;
		iSpriteNum	= 0;
		
		// Destroy only takes effect at the end of the frame, so DetachChildren below also
		// unparents the children at once. Without it, FindChild in CreateSprite could still see
		// icons that are about to be destroyed if the day is refilled in the same frame.
		int iSpriteCount = transform.childCount;
		for (int i = 0; i < iSpriteCount; ++i)
		{
			Transform child = transform.GetChild(i);
			DestroyObject(child.gameObject);
		}
		
		transform.DetachChildren();
	}

	/// <summary>
	/// 아이콘을 생성하는 함수
	/// </summary>
	/// <param name="spriteName">Sprite name.</param>
	/// <param name="league">League.</param>
	private void CreateSprite( string spriteName, SingleLeague league )
	{
		// An icon with this name that is already present is not added again, and the slot counter
		// is left unchanged, so repeated SetSprite calls do not stack duplicates.
		Transform tempTransform = gameObject.transform.FindChild( spriteName );
		if(tempTransform != null)
		{	
			return;
		}

		
		UISprite sprite = NGUITools.AddWidget<UISprite>( gameObject );
		sprite.name = spriteName;
		sprite.atlas = Resources.Load("Atlas/PvP Atlas", typeof(UIAtlas)) as UIAtlas;
		sprite.depth = 6;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.gameObject.AddComponent<BoxCollider>();
		sprite.gameObject.AddComponent<TooltipColumn>();
		sprite.gameObject.GetComponent<TooltipColumn>().nType = Constant.TOOLTIP_TYPE.TOOLTIP_LEAGUE;
		sprite.gameObject.GetComponent<TooltipColumn>().SetTooltipData( league );
		
		// Slots step left by 23 units: the first icon sits at x 0.5, the second at -22.5 and the
		// third at -45.5. No position is set beyond the third.
		if( iSpriteNum == 0 )
		{
			sprite.transform.localPosition = new Vector3( 0.5f, 0.5f, 0.0f );
		}
		else if( iSpriteNum == 1 )
		{
			sprite.transform.localPosition = new Vector3( -22.5f, 0.5f, 0.0f );
		}
		else if( iSpriteNum == 2 )
		{
			sprite.transform.localPosition = new Vector3( -45.5f, 0.5f, 0.0f );
		}

		iSpriteNum++;
	}
}
