/*
 * Three tab buttons switch between my schedule, friends' schedules and the now-playing panel. The
 * chosen panel is shown with its button drawn as selected, and the other two are hidden with their
 * buttons drawn as normal. Start selects my schedule.
 */
using UnityEngine;

public class PvPTabManager : MonoBehaviour {

    public GameObject goMySchedule;
    public GameObject goFriendsSchedule;
    public GameObject goNowPlaying;
    public UIImageButton MyScheduleButton;
    public UIImageButton FriendScheduleButton;
    public UIImageButton NowPlayingButton;

    // 시작시에는 나의 시합 일정만 액티브
	void Start () 
    {
        OnMySchedulePress();
	}
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Null buttons are skipped. Selected uses tab1_c for all three states and a white label;
    /// unselected uses tab1, tab1_r on hover and tab1_c on press, with a grey label. The label is
    /// the first UILabel found on the button or its children.
    /// </summary>
    void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
    {
        if (ImageButton == null)
            return;

        if (isOn)
        {
            ImageButton.normalSprite = "tab1_c";
            ImageButton.hoverSprite = "tab1_c";
            ImageButton.pressedSprite = "tab1_c";
			ImageButton.GetComponentsInChildren<UILabel>()[0].color = new Vector4(1, 1, 1, 1);
        }
        else
        {
            ImageButton.normalSprite = "tab1";
            ImageButton.hoverSprite = "tab1_r";
            ImageButton.pressedSprite = "tab1_c";
            ImageButton.GetComponentsInChildren<UILabel>()[0].color = new Vector4(0.8509f, 0.8588f, 0.8705f, 1);
        }
        ImageButton.UpdateImage();
    }
    //GameObject SetActive 다중처리기(용이)
    void SetActivePanel(string WithoutPanel)
    {
        // Each panel is checked against the name on its own; a name that matches none of the three
        // hides all panels.
        if (WithoutPanel != "MySchedule" )
        {
            goMySchedule.SetActive(false);
            SetTopMenuButtonImage(false, ref this.MyScheduleButton);
        }
        else if ( WithoutPanel == "MySchedule")
        {
            goMySchedule.SetActive(true);
            SetTopMenuButtonImage(true, ref this.MyScheduleButton);
        }

        if (WithoutPanel != "FriendsSchedule")
        {
            goFriendsSchedule.SetActive(false);
            SetTopMenuButtonImage(false, ref FriendScheduleButton);
        }
        else if (WithoutPanel == "FriendsSchedule")
        {
            goFriendsSchedule.SetActive(true);
            SetTopMenuButtonImage(true, ref FriendScheduleButton);
        }

        if( WithoutPanel != "NowPlaying" )
        {
            goNowPlaying.SetActive(false);
            SetTopMenuButtonImage(false, ref this.NowPlayingButton);
        }
        else if ( WithoutPanel == "NowPlaying" )
        {
            goNowPlaying.SetActive(true);
            SetTopMenuButtonImage(true, ref this.NowPlayingButton);
        }
    }

    public void OnMySchedulePress()
    {
        SetActivePanel("MySchedule");
    }

    public void OnFriendsSchedulePress()
    {
        SetActivePanel("FriendsSchedule");
    }

    public void OnNowPlayingPress()
    {
        SetActivePanel("NowPlaying");
    }
}
