using UnityEngine;

public class PointInterpolation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//직선 보간 좌표에 오브젝트를 추가
	//1. 두점의 좌표 사이의 거리르 구하고
	//2. 다시 그 거리를, 좌표 사이에 추가하는 오브젝트 만큼 나누어서 루프.
	//3. 오브젝트를 lerp같은 형태로 추가.
	public void SetVectorLine(Transform trParent, Vector2 vSour, Vector2 vDest, TOURSTATE tourStateNow, float fIncValue)
	{
		// Builds a dotted line from vSour to vDest under trParent. fIncValue is the distance
		// between dots in the same units as the coordinates and has to be positive, or the loop
		// never ends.
		float m_fAccIncrease = 0.0f; //소스에서 타겟까지 도달하기 위해 백분율로 보간하고 있는 증가값
		
		// 두 좌표의 백터 차이
		Vector2 vDiff = vDest - vSour;

		// 약간씩 이동해 주기 위해 벡터의 길이를 구해서 추가한다.
		float fVectorLen = Mathf.Sqrt( Mathf.Pow( vDiff.x, 2 ) + Mathf.Pow( vDiff.y, 2 ) );

		while (true)
		{
			// This works out to m_fAccIncrease, the distance covered so far; dividing it by the
			// full length gives the lerp factor.
			float fNowVectorLen = fVectorLen - ( fVectorLen - m_fAccIncrease );
			float fNowPercent = 0;
			if( fNowVectorLen != 0 )
			{
				fNowPercent = fNowVectorLen / fVectorLen;
			}
			else
			{
				fNowPercent = 0;
			}

			// Dots are placed while the factor is at most 1. For a length of 100 and a step of 10
			// that makes 11 dots, at 0, 10, …, 100; for a zero-length segment the factor stays 0
			// and the loop never exits.
			if(fNowPercent > 1)
			{
				break;
			}
			
			float fInterpolateX = (1.0f - fNowPercent) * vSour.x + fNowPercent * vDest.x;
			float fInterpolateY = (1.0f - fNowPercent) * vSour.y + fNowPercent * vDest.y;
			
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/PvEPointInterpolSprite"));
			
			obj.transform.parent = trParent;
			obj.transform.localScale = new Vector3(7,7,1);
			// Each dot is nudged 1 right and 23 down from the interpolated point.
			obj.transform.localPosition = new Vector3(fInterpolateX + 1.0f, fInterpolateY - 23.0f,0);
			obj.transform.name = "( " + fInterpolateX.ToString( "#.#" ) + ", " + fInterpolateY.ToString( "#.#" ) + " )";
			

			if( tourStateNow == TOURSTATE.STATE_LOCK || tourStateNow == TOURSTATE.STATE_NONE  )
			{
				obj.GetComponent<UISprite>().spriteName = "dot_white";
			}
			else
			{
				obj.GetComponent<UISprite>().spriteName = "dot_yellow";
			}

			m_fAccIncrease += fIncValue;
		}

		// The path parent is named after its stage id. If it is the segment leading to the stage
		// after the one just cleared, its dots are animated to yellow.
		if( Singleton<UserManager>.UniqueInstance.PveInfo.nJustClearStageID != 0 )
		{
			int nDirectivPointLeftStage = Singleton<UserManager>.UniqueInstance.PveInfo.nJustClearStageID + 1;
			string strChildTransformName = nDirectivPointLeftStage.ToString();
			if( strChildTransformName == trParent.name )
			{
				//dot_yellow 로 수정 처리
				trParent.GetComponent<PointInterManager>().onChangePoint();
			}
		}
	}
}
