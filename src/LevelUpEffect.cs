using UnityEngine;

public class LevelUpEffect : MonoBehaviour {
	public TweenAlpha tweenAlpha;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The highlight tween object is visible only while the pointer hovers.
	/// </summary>
	void OnHover(bool isOver)
	{
        if(isOver) {
            tweenAlpha.gameObject.SetActive(true);
        }
        else {
            tweenAlpha.gameObject.SetActive(false);
        }
	}
}
