/*
 * Shows player avatars in two places: a scroller cell holding one selectable avatar with a tick
 * mark, and a view that draws a player's avatar and border from the cached 2D asset config. Both
 * can fall back to a Facebook avatar, but the cell does so only when the id equals the logged-in
 * account's FBId, while the view does so for any id not found among the configured avatars.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Studio.BC
{
    public class BCAvatarCellView : TTBT.DynamicScroller.DynamicScrollerCellView
    {
        public BCDynamicImage Image;
        public GameObject goTick;
        public Button SelectButton;
    
        public System.Action<BCAvatarCellView> OnClickAction;

        [HideInInspector]
        public string id;
        private string asset;
        
        public void SetData(string id, string asset)
        {
            this.id = id;
            this.asset = asset;
            this.goTick.gameObject.SetActive(false);
            // Comparing against the account's FBId lets the player's own Facebook picture appear
            // in the avatar list; any other id is loaded as a named asset.
            if (id.Equals(BCModel.Api.AccountInfo.FBId))
            {
                Image.SetFacebookAvatar(id);
            }
            else
            {
                Image.SetImage(asset);
            }
        }

        public void SetData(Asset2dData data)
        {
            SetData(data.Id, data.Asset);
            this.SelectButton.name = data.Asset;

            // Clicks reach OnClickAction through OnClickMe, which passes the cell itself so the
            // owner can tick it with EnableSelected.
            this.SelectButton.AddClickListener("ChangeAvatar", OnClickMe);
        }

        public void OnClickMe()
        {
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }
        }
        public void EnableSelected(bool isEnable)
        {
            this.goTick.gameObject.SetActive(isEnable);
        }
    }
    
    public class BCAvatarView : MonoBehaviour
    {
        public BCDynamicImage Border;
        public BCDynamicImage Avatar;
        
        public void SetData(PlayerBaseInfo data)
        {
            // An avatar id that is not in the Avatar asset list is treated as a Facebook id.
            var asset = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar].Find(x => x.Id == data.Avatar);
            if (asset != null)
            {
                Avatar.SetImage(asset.Asset);
            }
            else
            {
                Avatar.SetFacebookAvatar(data.Avatar);
            }
            
            // AvatarBorder is turned into a string to match asset ids; when no border asset
            // matches, Border keeps whatever image it already had.
            var borderId = data.AvatarBorder.ToString();
            var borderAsset = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Border].Find(x => x.Id == borderId);
            if (borderAsset != null)
            {
                Border.SetImage(borderAsset.Asset);
            }
        }
    }
}
