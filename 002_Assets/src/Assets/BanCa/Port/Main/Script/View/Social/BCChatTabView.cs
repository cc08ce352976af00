/*
 * Shows one chat tab for a friend. SetData stores the friend data, shows its nick and resets the
 * tab to the unselected sprite. Clicks on the tab or its close control pass this tab to the
 * owner's callbacks, so the owner knows which tab was hit.
 */
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

public class BCChatTabView : MonoBehaviour
{
    public ImageUIHelper BG;
    public Text txtName;
    public BCNotifyInstance Notify;
    [HideInInspector] public FriendCellData Data;
    public System.Action<BCChatTabView> OnClickAction;
    public System.Action<BCChatTabView> OnClickCloseAction;

    public void SetData(FriendCellData data)
    {
        Data = data;
		EnableSelected(false);
        txtName.text = data.Nick;
    }

    public void OnClickMe()
    {
        if (OnClickAction != null)
        {
            OnClickAction.Invoke(this);
        }
    }

    public void OnClickClose() 
    {
        if (OnClickCloseAction != null)
        {
            OnClickCloseAction.Invoke(this);
        }
    }

    public void EnableSelected(bool isEnable)
	{
		// "friend_9" is the selected background and "friend_8" the unselected one.
		BG.SetSprite(isEnable ? "friend_9" : "friend_8");
	}

    public void EnableNotify(bool isEnable)
    {
        // The notify badge is optional; a missing one is skipped.
        if (Notify != null)
            Notify.EnableCondition(isEnable);
    }
}
