/*
 * Popup for a newly unlocked gun or wing. Init shows the remaining time when it is positive, loads
 * the item's model asynchronously under GunParent, and sets the name. For guns, it also sets the
 * skill icon. The equip button either equips the item through the server and then destroys the
 * popup, or, when CanUse is false, just destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class BCEquipmentUnlockSuccess : MonoBehaviour
    {
        public Text GunNameText;
        public Text ExpValueText;
        public BCDynamicImage SkillDynamicImage;
        public GameObject GunParent;
        public GameObject SkillGroupParent;
        public Button EquipButton;

        public int Id;
        public EQUIPMENT_TYPE Type;
        public bool CanUse;

        public void Init(int id, EQUIPMENT_TYPE type,int expValue, bool canUse = false)
        {
            Id = id;
            Type = type;
            CanUse = canUse;

            // The time label is hidden for 0 or less, though its text is still set.
            ExpValueText.gameObject.SetActive(expValue > 0);
            ExpValueText.text = Utils.GetTimeFormatString(expValue);
            switch (type)
            {
                case EQUIPMENT_TYPE.GUN:
                    GunKindInfo gunInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(id);
                    // Uses the first skin entry's prefab. The gun must exist in config and have at
                    // least one skin.
                    string prefabId = gunInfo.Skins[0].PrefabID;

                    BCCache.Api.GetGunPrefabAsync(prefabId, (prefab) =>
                    {
                        GameObject gunObject = Instantiate<GameObject>(prefab, transform);
                        gunObject.name = prefabId;

                        gunObject.SetActive(true);
                        // Reparented with worldPositionStays false, so the local values below are
                        // relative to GunParent.
                        gunObject.transform.SetParent(GunParent.transform, false);
                        gunObject.transform.eulerAngles = Vector3.zero;
                        gunObject.transform.localPosition = Vector3.zero;
                        gunObject.transform.localScale = Vector3.one;
                        // Hides the number part of the model. The prefab must contain this path.
                        gunObject.transform.Find("root/body/Number").gameObject.SetActive(false);
                    });

                    SkillItemData skillInfo = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(gunInfo.SkillID);
                    // The skill icon is shown only when the skill config is found and the image is
                    // assigned.
                    if (skillInfo != null && SkillDynamicImage != null)
                    {
                        SkillDynamicImage.gameObject.SetActive(true);
                        SkillDynamicImage.Type = EnumDynamicImageType.Skill;
                        SkillDynamicImage.SetImage(skillInfo.Asset_Skill, false);
                    }

                    GunNameText.text = LanguageManager.api.GetKey(gunInfo.Name);
                    break;
                case EQUIPMENT_TYPE.WING:
                    WingKindInfo wingInfo = BCCache.Api.DataConfig.Skins.GetWingBaseOnWingID(id);

                    if (SkillDynamicImage != null)
                    {
                        SkillDynamicImage.gameObject.SetActive(false);
                    }
                    
                    GunNameText.text = LanguageManager.api.GetKey(wingInfo.Name);
                    // The prefab key is "wing_" followed by the id, as in the other wing views.
                    BCCache.Api.GetPrefabWingAsync("wing_" + id, (prefab) =>
                    {
                        GameObject wingObject = Instantiate(prefab);
                        Utils.SetLayer(wingObject, "UI");
                        wingObject.SetActive(true);
                        wingObject.transform.SetParent(GunParent.transform, false);
                        wingObject.transform.eulerAngles = Vector3.zero;
                        wingObject.transform.localPosition = Vector3.zero;
                        wingObject.transform.localScale = Vector3.one;
                    });
                  
                    break;
            }
                
            // The button is named from the enum member's name and the id, for example "GUN_7" for
            // gun 7.
            EquipButton.name = type + "_" + id;
            BCUtils.AddClickListener(EquipButton, "EquipmentUnlockSuccess",OnUseButtonClick);
        }

        public void OnUseButtonClick()
        {
            if (CanUse)
            {
                switch (Type)
                {
                    case EQUIPMENT_TYPE.GUN:
                        BCGameService.Api.ChangeGun(Id, (data) =>
                        {
                            // The local active gun is updated only after the server replies, then
                            // the popup is destroyed.
                            BCModel.Api.Player.InfoBase.Active_Gun = Id;
                            OnCloseButtonClick();
                        });
                        break;
                    case EQUIPMENT_TYPE.WING:
                        // During battle states, the battle data is also told about the new wing
                        // before the server request.
                        if (BCConfig.Api.AllBattleGameState())
                        { 
                            BCConfig.Api.GameBattleData.SendChangeWing(Id);
                        }

                        BCGameService.Api.ChangeWing(Id, (data) =>
                        {
                            BCModel.Api.Player.InfoBase.Active_Wing = Id;
                            OnCloseButtonClick();
                        });
                        break;
                }
            }
            else
            {
                OnCloseButtonClick();
            }
        }

        public void OnCloseButtonClick()
        {
            // Destroys the whole popup object rather than hiding it, so each unlock needs a fresh
            // instance.
            Destroy(gameObject);
        }
    }
}
