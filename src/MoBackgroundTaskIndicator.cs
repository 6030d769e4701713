/*
 * Shows a message box as a busy indicator with no OK or Cancel buttons, a one-line message whose
 * alpha pulses back and forth, and the end delegate stored as the box's OK callback. Create builds
 * the box and calls Set. Close calls the box's OK handler.
 */
using System.Collections;
using UnityEngine;

public class MoBackgroundTaskIndicator
{
    MoMessageBox messageBox;

    public static MoBackgroundTaskIndicator Create(string _title, string _msg, System.Action _endDelegate)
    {
        MoBackgroundTaskIndicator instance = new MoBackgroundTaskIndicator();
        instance.messageBox = MoMessageBox.Create();
        instance.Set(_title, _msg, _endDelegate);
        return instance;
    }

	public void Close()
	{
		messageBox.OnOkClicked();
	}
	
	public void Set(string _title, string _msg, System.Action _endDelegate)
	{
		messageBox.titleLabel.text = _title;
		messageBox.msgLabel.text = _msg;
        messageBox.msgLabel.maxLineCount = 1;
		messageBox.okBtn.gameObject.SetActive(false);
		messageBox.cancelBtn.gameObject.SetActive(false);
        messageBox.OkCB = _endDelegate;

        TweenAlpha tween = TweenAlpha.Begin(messageBox.msgLabel.gameObject, 1f, 0f);
        tween.style = UITweener.Style.PingPong;
        tween.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Every 0.5 s the message line width is set to 10 below the currently measured width. When
    /// that would be 0 or less, the starting width is restored: a measured 8 gives -2, so the reset
    /// applies.
    /// </summary>
    IEnumerator TickWaiting()
    {
        float interval = 0.5f;
        int stepWidth = 10;
        int originalWidth = _GetMessageWidth();

        while (true)
        {
            yield return new WaitForSeconds(interval);

            int width = _GetMessageWidth();
            width -= stepWidth;
            messageBox.msgLabel.lineWidth = width > 0 ? width : originalWidth;
        }
    }

    private int _GetMessageWidth()
    {
        return Mathf.CeilToInt(messageBox.msgLabel.relativeSize.x * messageBox.msgLabel.transform.localScale.x);
    }
}
