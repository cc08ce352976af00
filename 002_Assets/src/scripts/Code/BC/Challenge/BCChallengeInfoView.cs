/*
 * Fills the info panel from one ChallengeData: trophy image, registration fee and its currency
 * icon, battle duration, join limit and a localized description keyed by LocId.
 */
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

public class BCChallengeInfoView : MonoBehaviour
{
    public BCDynamicImage iconTrophy;
    public Image iconRegisterCurrency;
    public Text txtGold;
    public Text txtTime;
    public Text txtLimitJoin;
    public Text2 txtDesc;

    public void SetData(ChallengeData data)
    {
        gameObject.SetActive(true);
        iconTrophy.SetImage(data.Trophy);
        
        // The sprite name is "h_icon_" plus the fee type's numeric value, e.g. a value of 2 gives
        // h_icon_2.
        iconRegisterCurrency.GetComponent<ImageUIHelper>().SetSprite("h_icon_" + (int)data.RegisterFeeType);
        iconRegisterCurrency.SetNativeSize();
        
        txtGold.text = data.RegisterFee.ToString();
        txtTime.text = BCUtils.GetTimeFormat(data.BattleDuration);
        // A MaxJoinTime of zero or less is shown as the localized unlimited text.
        if (data.MaxJoinTime > 0)
        {
            txtLimitJoin.text = data.MaxJoinTime.ToString();
        }
        else
        {
            txtLimitJoin.text = LanguageManager.api.GetKey("ID_GUI_UNLIMITED");
        }
        txtDesc.SetLocalize("ID_GUI_CHALLENGE_DESC_"+data.LocId);
    }
}
