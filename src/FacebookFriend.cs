/*
 * Holds a friend's ID, name and inviting flag, with no behavior.
 */
using UnityEngine;

public class FacebookFriend
{
  public string facebookID;
  public string name;
  public bool isInviting;
}
