/*
 * Shows an entry for enlarging the player slots, but only outside the Match scene and while the
 * team can still extend. Clicking opens an extension popup, and a successful response refreshes
 * the entry, which hides it once no further extension is possible.
 */
using UnityEngine;

public class MoExtendPlayerSlotItem : MonoBehaviour
{
    [SerializeField] private MoExtendSlotUi ui;
    [SerializeField] private UIEventListener buttonEventListener;
    public void Refresh()
    {
        // 게임 진행 중에는 보여 줄 필요 없음
        if (Application.loadedLevelName == "Match")
        {
            gameObject.SetActive(false);
            return;
        }

        // Reads the singleton team each time, so the entry follows changes made elsewhere without
        // keeping state of its own.
        bool valueVisible = Singleton<UserManager>.UniqueInstance.TeamInfo.CanExtendPlayerSlot();
        if (valueVisible)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            ui.Refresh();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void _OnButtonClick(GameObject go)
    {
        MoInstancingPopup<MoExtendPlayerSlotPopup>.Create().Activate(_OnButtonResponse);
    }

    private void _OnButtonResponse(bool isSuccessful)
    {
        if (isSuccessful)
        {
            Refresh();
        }
    }

    void Awake()
    {
        buttonEventListener.onClick = _OnButtonClick;
    }

    void OnEnable()
    {
        Refresh();
    }
}
