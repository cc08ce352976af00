/*
 * Popup describing a gun or wing skin. Each init shows its own panel and hides the other, fills
 * the name, art and description from the skin config, and wires close to hide
 * "ChangeSkinItemInfoView". Gun art is set from static image names. Wing art is a prefab loaded
 * asynchronously and placed under WingImage.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Studio.BC
{
    public class ChangeGunGroupDescriptionView : MonoBehaviour
    {
        public Button CloseButton;
        public Text DescriptionText;

        public GameObject GunGo;
        public ImageUIHelper GradeImage;
        public Text GroupName;
        public Text GunName;
        public GameObject GunGroupImage;
        public BCDynamicImage GunImage;
        public BCDynamicImage GunUpgradeImage;

        public GameObject WingGo;
        public Text WingName;
        public GameObject WingGroupImage;
        public BCDynamicImage WingImage;

        public void InitGunDescription(int gunID)
        {
            GunKindInfo gunInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID);
            // The group is looked up only when the gun exists. A missing gun leaves both values
            // null.
            GunGroupInfo groupInfo = gunInfo == null ? null : BCCache.Api.DataConfig.Skins.GetGunGroupBaseOnGunGroupID(gunInfo.GroupID);

            GunGo.SetActive(true);
            WingGo.SetActive(false);

            // If the gun or its group is missing, the gun panel still shows, but its name and
            // image widgets keep their previous content.
            if (gunInfo != null && groupInfo != null)
            {
                GradeImage.SetSprite("skin_" + gunInfo.Grade.ToLower(), true);

                GroupName.text = LanguageManager.api.GetKey(groupInfo.Name);
                GunName.text = LanguageManager.api.GetKey(gunInfo.Name);


                GunImage.Type = EnumDynamicImageType.Gun;
                GunImage.SetImage(gunInfo.Asset, false);
                // The upgrade image uses the second skin entry's avatar, so Skins needs at least
                // two entries.
                GunUpgradeImage.SetImage(gunInfo.Skins[1].AvatarID, false);
            }

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
            if (gunInfo != null)
            DescriptionText.text = LanguageManager.api.GetKey(gunInfo.Description, gunInfo.ParamList);
        }

        public void InitWingDescription(int wingID)
        {
            WingKindInfo wingInfo = BCCache.Api.DataConfig.Skins.GetWingBaseOnWingID(wingID);

            GunGo.SetActive(false);
            WingGo.SetActive(true);

            if (wingInfo != null)
            {
                WingName.text = LanguageManager.api.GetKey(wingInfo.Name);
                // Makes the placeholder image fully transparent so only the loaded wing model
                // shows.
                WingImage.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                // Removing earlier children keeps repeated inits from stacking several wing
                // models.
                Utils.ClearAllChild(WingImage.gameObject.transform);
                // The prefab key is "wing_" followed by the id, so wing 5 loads "wing_5". The
                // callback may run after this method returns.
                BCCache.Api.GetPrefabWingAsync("wing_" + wingInfo.ID, (prefab) =>
                {
                    GameObject wing = Instantiate(prefab);
                    wing.SetActive(true);
                    wing.transform.SetParent(WingImage.transform);
                    wing.transform.eulerAngles = Vector3.zero;
                    // The model is offset 200 units along local z and shown at half scale, with
                    // its layer set to UI to match the popup.
                    wing.transform.localPosition = new Vector3(0,0,-200);
                    wing.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                    Utils.SetLayer(wing, "UI");
                });
            }

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);
            // The description is set only when the wing exists. Otherwise the previous text stays.
            if (wingInfo != null)
            DescriptionText.text = LanguageManager.api.GetKey(wingInfo.Description,wingInfo.ParamList);
        }

        public void OnCloseButtonClick()
        {
            BCViewHelper.Api.PopupNotify.Hide("ChangeSkinItemInfoView");
        }
    }
}
