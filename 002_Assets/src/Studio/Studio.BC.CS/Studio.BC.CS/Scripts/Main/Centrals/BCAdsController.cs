/*
 * Shows a rewarded video ad unless the player's gold has reached the cap; at the cap a message box
 * with the formatted cap appears instead.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Studio.BC
{
    public class BCAdsController : MonoBehaviour
    {
        /// <summary>The Gift button: a rewarded ad, offered while the player's gold is under BCConfig.MaxGoldAds.</summary>
        public void ShowAds()
        {
            if (BCModel.Api.Player.InfoBase.Gold >= BCConfig.Api.MaxGoldAds)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_ADS_MAX_GOLD", new string[] { BCConfig.Api.MaxGoldAds.ToMoneyFormat() }));
                return;
            }
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                    // Only a finished ad shows the watched text; a skipped or failed ad does
                    // nothing here.
                    if (result == ShowResult.Finished)
                    {
                        BCViewHelper.Api.ShowFlyText(LanguageManager.api.GetKey("ID_GUI_ADS_WATCHED"), Color.white, 30, 2, 100);
                    }
                }
            });
        }
    }
}
