/*
 * Slide-in main menu panel. Start registers the static instance, hides the panel and black screen,
 * and looks up an "UnderConstruction" child if none was assigned. Pressed(true) shows both,
 * refreshes the top bar and slides the panel from mainFromPos to mainToPos. Pressed(false) slides
 * it back and hides both when the tween ends.
 */
using UnityEngine;

public class MoMainMenu : MonoBehaviour
{
	public static MoMainMenu instance { get; internal set; }

	public GameObject goMain;
	public UISprite blackscreen;

	public float tweenDuration = 0.5f;
	public Vector3 mainFromPos = new Vector3(0, -720, 0);
	public Vector3 mainToPos = new Vector3(0, 0, 0);

	MoMainMenuTopUI topUI;

	bool isStarted = false;
	/// <summary>
	/// Becomes true only after Start has run and set instance.
	/// </summary>
	public bool IsStarted { get { return isStarted; } }

	[SerializeField] GameObject underConstruction;

	void Start()
	{
		instance = this;
		goMain.SetActive(false);
		blackscreen.gameObject.SetActive(false);

		isStarted = true;

		if (underConstruction == null)
		{
			underConstruction = gameObject.transform.Find("UnderConstruction").gameObject;
		}
	}

	public void Pressed(bool isPressed)
	{
		if( isPressed )
			Show();
		else
			Hide();
	}

	public void ShowUnderConstruction()
	{
		if (underConstruction != null) underConstruction.SetActive(true);
	}

	void Show()
	{
		goMain.SetActive(true);
		blackscreen.gameObject.SetActive(true);

		// The top bar is searched among children on the first Show and cached.
		if( topUI == null )
			topUI = GetComponentInChildren<MoMainMenuTopUI>();

		topUI.UpdateUI();

		// A zero-length tween snaps the panel to the start point, so the slide always begins from
		// there even if a previous tween was cut off.
		TweenPosition.Begin(goMain, 0.0f, mainFromPos);
		TweenPosition.Begin(goMain, tweenDuration, mainToPos);
	}

	void Hide()
	{
		TweenPosition.Begin(goMain, 0.0f, mainToPos);
		// Objects are hidden only in onFinished, so the panel stays visible while it slides out.
		TweenPosition.Begin(goMain, tweenDuration, mainFromPos).onFinished = delegate(UITweener go)
			{
				goMain.SetActive(false);
				blackscreen.gameObject.SetActive(false);
			};
	}

	void OpenFacebookPage()
	{
		Application.OpenURL("https://www.facebook.com/examplegamepage");
	}
	
}
