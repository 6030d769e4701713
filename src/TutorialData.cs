/// <summary>
/// Holds one tutorial step: its index, title and description string ids, alignment, button and icon
/// names, and a target scene that defaults to "News".
/// </summary>
public class TutorialData
{
    public enum E_ALIGN
    {
        LEFT      = 0,
        RIGHT     = 1,
    }

	public int      nIndex;
    public int      nTitleStringId;
    public int      nDescStringId;
    public E_ALIGN  eAlign;
    public string   sButtonName = string.Empty;
    public string   sIconName = string.Empty;
    public string   sMoveScene = "News";
}
