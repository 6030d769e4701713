using UnityEngine;
using System;

// 시간에 따라 출석판 띄워질 영역 변화
public class MoDailyLoginUIPosSetter : MonoBehaviour
{
    public UIPanel panel;
    public GameObject dailyButton;

    private void Awake()
    {
        DateTime curTime = ServerTimer.ServerNow;
		DateTime checkTime = new DateTime(2014, 12, 1, 0, 0, 0);

		
        // Before the cutoff the daily button is hidden and the panel clips a taller area; after it
        // the area shrinks to make room.
        if (checkTime > curTime)
        {
            panel.clipRange = new Vector4(0, 2, 1080, 596);
            dailyButton.transform.localPosition = new Vector3(-6, 258, -1);
			dailyButton.SetActive(false);
        }
        else
        {
			panel.clipRange = new Vector4(0, -34, 1080, 502);
            dailyButton.transform.localPosition = new Vector3(-6, 258, -1);
			dailyButton.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
