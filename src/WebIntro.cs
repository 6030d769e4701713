/*
 * Start shows the next UI object and unsubscribes the web message handler. The handler does the
 * same, but only for an onInitialized message.
 */
using UnityEngine;

public struct WebIntro
{
  public GameObject nextUi;
  public string waitingMessage;

  public void Start()
  {
    _End();
  }

  void OnMessageFromWeb(string message)
  {
    if (message != "onInitialized")
      return;

    _End();
    return;
  }

  void _End()
  {
    if (nextUi != null)
      nextUi.SetActive(true);

    WebProxy.onMessageFromWeb -= OnMessageFromWeb;
    return;
  }
}
