using System.Collections.Generic;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The guns in battle, one row each (BCChangeGunItemController): Use takes an owned gun at once; a locked gun's lock offers to buy it
    /// (BuySkinItemConfirm), its picture tells what it is (ChangeSkinItemInfoView); a gun bought shows as unlocked (UnlockSuccess).</summary>
    public partial class ChangeSkinIngameView : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCChangeGunItemController PrefabGun;
        public BCEquipmentUnlockSuccess UnlockSuccess;
        public Button CloseButton;
        /// <summary>Why the last purchase was refused.</summary>
        public Text ErrorText;

        private readonly List<InGameGunGroupInfo> _guns = new List<InGameGunGroupInfo>();
        private int _buyingGunId;

        private void Awake()
        {
            PrefabGun.gameObject.SetActive(false);
            Scroller.Delegate = this;
            CloseButton.AddClickListener(GetType().Name, () => BCViewHelper.Api.Popup.Hide("ChangeSkinIngameView"));
        }

        private void OnEnable()
        {
            PlayerBaseInfo me = BCModel.Api.Player.InfoBase;
            ErrorText.text = string.Empty;
            _guns.Clear();
            foreach (GunKindInfo gun in BCCache.Api.DataConfig.Skins.Guns.Values)
            {
                bool isOwned = me.GunActiveList.ContainsKey(gun.ID);
                _guns.Add(new InGameGunGroupInfo
                {
                    GunID = gun.ID, GroupId = gun.GroupID, Name = gun.Name, GunAvatarID = gun.Asset, SkillID = gun.SkillID,
                    IsActive = isOwned, IsInUse = gun.ID == BCBattleController.Api.GunID, ExpValue = isOwned ? me.ExpValueLeft(EQUIPMENT_TYPE.GUN, gun.ID) : 0,
                });
            }
            Scroller.ReloadData();
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return _guns.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return PrefabGun.GetComponent<RectTransform>().rect.size.y;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabGun, dataIndex) as BCChangeGunItemController;
            cell.InitChangeGunInfo(_guns[dataIndex]);
            cell.OnClickAction = UseGun;
            GunKindInfo gun = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(_guns[dataIndex].GunID);
            cell.GunLock.GetComponent<Button>().AddClickListener(GetType().Name, () =>
            {
                _buyingGunId = gun.ID;
                BCViewHelper.Api.PopupNotify.Show("BuySkinItemConfirm", go => go.GetComponent<BuyItemConfirmationView>().InitPurchaseGunConfirm(gun, this));
            });
            cell.GunAvatar.GetComponent<Button>().AddClickListener(GetType().Name, () =>
                BCViewHelper.Api.PopupNotify.Show("ChangeSkinItemInfoView", go => go.GetComponent<ChangeGunGroupDescriptionView>().InitGunDescription(gun.ID)));
            return cell;
        }

        private void UseGun(BCChangeGunItemController cell)
        {
            GunKindInfo gun = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(cell.GunInfo.GunID);
            BCBattleController.Api.ChangeMyselfGunInGame(gun.ID, gun.BulletMultiple[0].Money);
            BCBattleController.Api.SendChangeGunIngame(gun.ID);
            foreach (BCChangeGunItemController row in Scroller.ActiveCells)
            {
                row.ShowUseButton();
            }
            cell.HideUseButton();
        }

        public void ShowErrorMessage(Dictionary<string, object> dataResponse)
        {
            ErrorText.text = LanguageManager.api.GetKey(Utils.Get<string>(dataResponse, "es"));
        }

        /// <summary>The gun bought: the rows again, and the unlocked gun ready to equip.</summary>
        public void BuySkinSuccess()
        {
            OnEnable();
            BCEquipmentUnlockSuccess unlocked = Instantiate(UnlockSuccess, BCViewHelper.Api.PopupNotify.transform);
            unlocked.name = UnlockSuccess.name;
            unlocked.Init(_buyingGunId, EQUIPMENT_TYPE.GUN, 0, true);
        }
    }
}
