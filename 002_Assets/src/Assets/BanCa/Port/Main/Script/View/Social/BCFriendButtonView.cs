/*
 * Forwards clicks on a friend action button to OnClickAction with the button itself, so the owner
 * can read its Action. Awake turns the optional notify badge off, and EnableNotify toggles it
 * after that.
 */
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

public class BCFriendButtonView : MonoBehaviour
{
    public Button btn;
    public EnumFriendAction Action;
    public System.Action<BCFriendButtonView> OnClickAction;
    public BCNotifyInstance Notify;

    private void Awake()
    {
		Studio.BC.BCUtils.AddClickListener(btn, GetType().Name, OnClickMe);

        if (Notify != null)
            Notify.EnableCondition(false);
    }

    public void EnableNotify(bool isEnable)
    {
        if (Notify != null)
            Notify.EnableCondition(isEnable);
    }

    void OnClickMe()
    {
        if (OnClickAction != null)
        {
            OnClickAction(this);
        }
    }
}
