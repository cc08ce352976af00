/*
 * Configures a menu button from a BCCentralViewData entry, either as a central button with a Spine
 * icon loaded asynchronously or as a bottom button with a sprite. The central path parents the
 * loaded icon under the Feature object, picks a texture by language, and scales it to data.Size
 * only once both the MiniGame and NonBattle limits are unlocked at the player's level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCCentralButtonController : MonoBehaviour
    {
        public int ID;
        public Text Text;
        public RectTransform IconTrans;
        public Studio.BC.BCButtonFeature Feature;
        public Texture vnTexture;
        public Texture engTexture;

        public void SetUpCenterButtonData(Studio.BC.BCCentralViewData data)
        {
            ID = data.ID;
            if (Text != null && data.Localize.Length > 0)
            {
                Text.text = LanguageManager.api.GetKey(data.Localize);
            }

            // Icon placement, scale and the button's active state are all set inside the load
            // callback, so until the prefab arrives the button keeps its previous visibility;
            // IconTrans is then replaced by the new icon's RectTransform.
            Studio.BC.BCCache.Api.GetButtonPrefabAsync(data.IconName, (prefab => {
                
                var icon  = GameObject.Instantiate(prefab);
                icon.transform.SetParent(Feature.gameObject.transform);
                // Placing the icon first among its siblings draws it behind the feature object's
                // other children.
                icon.transform.SetAsFirstSibling();
                Spine.Unity.SkeletonGraphic skeletonGraphic = icon.GetComponent<Spine.Unity.SkeletonGraphic>();
                // The "vn" language setting gets vnTexture; every other language uses engTexture.
                if(Studio.BC.BCConfig.Api.M_Language == "vn") {
                    skeletonGraphic.material.mainTexture = vnTexture;
                } else {
                    skeletonGraphic.material.mainTexture = engTexture;
                }
                IconTrans = icon.GetComponent<RectTransform>();
                IconTrans.anchoredPosition = Vector2.zero;

                Studio.BC.LimitFunctionData miniGameLimiter = Studio.BC.BCCache.Api.DataConfig.LimitFunction.Find(x => x.Type == Studio.BC.EnumLimitFunctionType.MiniGame);
                // A feature counts as unlocked when the player's level is at least LevelUnlock and
                // it is not marked hidden; for example, level 10 against LevelUnlock 8 unlocks it
                // unless it is hidden.
                bool unlockMiniGame = Studio.BC.BCModel.Api.Player.InfoBase.Level >= miniGameLimiter.LevelUnlock && miniGameLimiter.hiddenType != Studio.BC.HiddenType.hidden;
                Studio.BC.LimitFunctionData nonBattleLimiter = Studio.BC.BCCache.Api.DataConfig.LimitFunction.Find(x => x.Type == Studio.BC.EnumLimitFunctionType.NonBattle);
                bool unlockNonBattle = Studio.BC.BCModel.Api.Player.InfoBase.Level >= nonBattleLimiter.LevelUnlock && nonBattleLimiter.hiddenType != Studio.BC.HiddenType.hidden;

                if (unlockMiniGame && unlockNonBattle)
                {
                    IconTrans.localScale = data.Size;
                }
                gameObject.SetActive(data.IsEnable);
            }));
        }

        public void SetUpBottomButtonData(Studio.BC.BCCentralViewData data)
        {
            ID = data.ID;
            if (Text != null && data.Localize.Length > 0)
            {
                Text.text = LanguageManager.api.GetKey(data.Localize);
            }
            // Unlike the central path, here data.Size sets the icon's sizeDelta rather than its
            // scale, and IconTrans must already be assigned.
            IconTrans.sizeDelta = data.Size;
            if(data.Asset2d.Length > 0) {
                IconTrans.gameObject.GetComponent<Studio.BC.ImageUIHelper>().SetSprite(data.Asset2d, false);
            }
            this.gameObject.SetActive(data.IsEnable);
        }
    }
}
