using UnityEngine;

/// <summary>
/// Moves the ball marker along the pitch, using positions 0 to 120, and counts possession across
/// five 24-unit zones.
/// </summary>
public class BallUpdater : MonoBehaviour {
    #region Ball move varialbe

    public float AccelParam = 5f;
    public float MaxVelocity = 30f;
    public float SmoothTime = 3f;

    float ballYPos;
    float curBallYPos;
    float velocity;

    #endregion

    /// <summary>
    /// 팀 포제션 표시할 라벨
    /// </summary>
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;
    public UILabel label5;

    /// <summary>
    /// 팀 좌표축 별 값
    /// </summary>
    int possession1;
    int possession2;
    int possession3;
    int possession4;
    int possession5;
    /// <summary>
    /// 팀 총 좌표 값
    /// </summary>
    int total;

    /// <summary>
    /// 시뮬레이션 수정.
    /// 팀 연출시 랜덤 하게 좌표값을 받는다.
    /// 수치는 0 ~ 7 : 
    /// 8 ~ 14
    /// 15 ~ 20
    /// 21 ~ 26
    /// 27 ~ 33
    /// </summary>
    float fRandomRange = 20f;  // 랜덤으로 생성하는 범위(좌표)

	// Use this for initialization
	void Start () {
	    possession1 = 0;	possession2 = 0;
	    possession3 = 0;	possession4 = 0;
	    possession5 = 0;	total = 0;

        curBallYPos = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        if (curBallYPos != ballYPos) {
            // Eases toward the target by a fraction of the gap each frame, clamped so it never
            // overshoots.
            curBallYPos = Mathf.Clamp (curBallYPos + ((ballYPos - curBallYPos) * Time.deltaTime * 1f), Mathf.Min (curBallYPos, ballYPos), Mathf.Max (curBallYPos, ballYPos));
            // Maps 0..120 onto x = -340..340. For example, 60 gives x = 0 and 90 gives x = 170.
            float convert_x = 680f * curBallYPos / 120f - 340;
            transform.localPosition = new Vector3 (convert_x, 242, -1);
        }

	}

    /// <summary>
    /// 기존은 서버에서 그 별 수치를 그대로 가져오나
    /// 우리는 별 수치 + 랜덤으로 좌표를 생성한다.
    /// 별 0 ~ 7 = 랜덤 좌표 0 ~ 23
    /// 별 9 ~ 14 = 랜덤 좌표 24 ~ 47
    /// 별 15 ~ 20 = 랜덤 좌표 48 ~ 71
    /// 별 21 ~ 26 = 랜덤 좌표 72 ~ 95
    /// 별 27 ~ 33 = 랜덤 좌표 96 ~ 120
    /// 정도로 수치를 잡는다.
    /// </summary>
	internal void Set(float _ballYPos, bool _fRandom) {
        if (_fRandom) {
            // Adds ±20 jitter, then clamps back to the pitch range.
            _ballYPos += Random.RandomRange (fRandomRange * -1f, fRandomRange);
            _ballYPos = Mathf.Clamp (_ballYPos, 0, 120);
        }
        ballYPos = _ballYPos;
    }

    /// <summary>
    /// Counts one sample in the zone holding ballYPos and shows each zone's share as a truncated
    /// percent, so the shares may sum below 100.
    /// </summary>
    internal void SetPose(float ballYPos) {
        if (0 <= ballYPos && ballYPos < 24) {
            possession1++;
            total++;
        }
        else if (24 <= ballYPos && ballYPos < 48) {
            possession2++;
            total++;
        }
        else if (48 <= ballYPos && ballYPos < 72) {
            possession3++;
            total++;
        }
        else if (72 <= ballYPos && ballYPos < 96) {
            possession4++;
            total++;
        }
        else if (96 <= ballYPos && ballYPos <= 120) {
            possession5++;
            total++;
        }

        label1.text = ((int)(100f * possession1 / total)).ToString();
        label2.text = ((int)(100f * possession2 / total)).ToString();
        label3.text = ((int)(100f * possession3 / total)).ToString();
        label4.text = ((int)(100f * possession4 / total)).ToString();
        label5.text = ((int)(100f * possession5 / total)).ToString();
    }
}
