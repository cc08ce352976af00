/*
 * Fills two recycled scrollers from the skin config, one for guns and one for wings, answering
 * both through the same delegate methods by checking which scroller asks. OnEnable takes a
 * snapshot of ownership and the gun in use, and reloads both lists. Each cell's lock and picture
 * buttons open the buy or info popups. A lock click records which skin is being bought. After a
 * purchase, BuySkinSuccess refreshes the snapshot and shows that skin's unlock panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The skins in battle. Guns, one row each (BCChangeGunItemController): Use takes an owned gun at once. Wings (BCChangeWingCellView,
    /// worn from the wing list). A locked one's lock offers to buy it (BuySkinItemConfirm), its picture tells what it is (ChangeSkinItemInfoView);
    /// one bought shows as unlocked, ready to equip (UnlockSuccess).</summary>
    public class ChangeSkinIngameView : MonoBehaviour, IDynamicScrollerDelegate
    {
        /// <summary>
        /// Gun list, filled from _guns.
        /// </summary>
        public DynamicScroller Scroller;
        public BCChangeGunItemController PrefabGun;
        /// <summary>
        /// Wing list, filled from _wings.
        /// </summary>
        public DynamicScroller WingScroller;
        public BCChangeWingCellView PrefabWing;
        public BCEquipmentUnlockSuccess UnlockSuccess;
        public Button CloseButton;
        /// <summary>Why the last purchase was refused.</summary>
        public Text ErrorText;

        /// <summary>
        /// One entry per configured gun, rebuilt on each OnEnable; row state such as IsInUse lives
        /// here, so recycled rows redraw correctly.
        /// </summary>
        private readonly List<InGameGunGroupInfo> _guns = new List<InGameGunGroupInfo>();
        /// <summary>
        /// Null until the first OnEnable.
        /// </summary>
        private List<WingKindInfo> _wings;
        /// <summary>
        /// The skin whose lock was clicked last; BuySkinSuccess reads it, so it must be set before
        /// a purchase succeeds.
        /// </summary>
        private int _buyingId;
        private EQUIPMENT_TYPE _buyingType;

        private void Awake()
        {
            // The prefabs only serve as templates and stay hidden.
            PrefabGun.gameObject.SetActive(false);
            PrefabWing.gameObject.SetActive(false);
            // Delegates are set in Awake, which runs before OnEnable, so the first reload already
            // has its data source.
            Scroller.Delegate = this;
            WingScroller.Delegate = this;
            CloseButton.AddClickListener(GetType().Name, () => BCViewHelper.Api.Popup.Hide("ChangeSkinIngameView"));
        }

        private void OnEnable()
        {
            PlayerBaseInfo me = BCModel.Api.Player.InfoBase;
            ErrorText.text = string.Empty;
            _guns.Clear();
            foreach (GunKindInfo gun in BCCache.Api.DataConfig.Skins.Guns.Values)
            {
                // An unowned gun shows 0 experience.
                bool isOwned = me.GunActiveList.ContainsKey(gun.ID);
                _guns.Add(new InGameGunGroupInfo
                {
                    GunID = gun.ID, GroupId = gun.GroupID, Name = gun.Name, GunAvatarID = gun.Asset, SkillID = gun.SkillID,
                    IsActive = isOwned, IsInUse = gun.ID == BCBattleController.Api.GunID, ExpValue = isOwned ? me.GunExpValueLeft(gun.ID) : 0,
                });
            }
            // Wings keep no derived state; ownership is read when each cell is drawn.
            _wings = BCCache.Api.DataConfig.Skins.Wings.Values.ToList();
            Scroller.ReloadData();
            WingScroller.ReloadData();
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            // Any scroller other than WingScroller counts as the gun list.
            return scroller == WingScroller ? _wings.Count : _guns.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            // Every row of a list has its prefab's height.
            return (scroller == WingScroller ? PrefabWing.transform : PrefabGun.transform).GetComponent<RectTransform>().rect.size.y;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            if (scroller == WingScroller)
            {
                var wingCell = scroller.GetCellView(PrefabWing, dataIndex) as BCChangeWingCellView;
                WingKindInfo wing = _wings[dataIndex];
                PlayerBaseInfo me = BCModel.Api.Player.InfoBase;
                // Owned if in WingActiveList, worn if it is the player's Active_Wing.
                wingCell.SetData(wing, me.WingActiveList.ContainsKey(wing.ID), me.Active_Wing == wing.ID);
                // The popups are set up from this wing when they open.
                Offer(wingCell.LockObject, wingCell.WingImage.gameObject, EQUIPMENT_TYPE.WING, wing.ID,
                    view => view.InitPurchaseWingConfirm(wing, this), view => view.InitWingDescription(wing.ID));
                return wingCell;
            }
            var cell = scroller.GetCellView(PrefabGun, dataIndex) as BCChangeGunItemController;
            cell.InitChangeGunInfo(_guns[dataIndex]);
            // Use goes to UseGun with the clicked row.
            cell.OnClickAction = UseGun;
            // The full gun config is needed for the popups, as the row info lacks it.
            GunKindInfo gun = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(_guns[dataIndex].GunID);
            Offer(cell.GunLock, cell.GunAvatar, EQUIPMENT_TYPE.GUN, gun.ID, view => view.InitPurchaseGunConfirm(gun, this), view => view.InitGunDescription(gun.ID));
            return cell;
        }

        /// <summary>The lock's button offers to buy the skin, the picture's tells what it is.</summary>
        private void Offer(GameObject lockGo, GameObject pictureGo, EQUIPMENT_TYPE type, int id, Action<BuyItemConfirmationView> initPurchase, Action<ChangeGunGroupDescriptionView> initDescription)
        {
            lockGo.GetComponent<Button>().AddClickListener(GetType().Name, () =>
            {
                // Id and type are captured per cell, so whichever lock was clicked last decides
                // what BuySkinSuccess unlocks.
                _buyingId = id;
                _buyingType = type;
                BCViewHelper.Api.PopupNotify.Show("BuySkinItemConfirm", go => initPurchase(go.GetComponent<BuyItemConfirmationView>()));
            });
            pictureGo.GetComponent<Button>().AddClickListener(GetType().Name, () =>
                BCViewHelper.Api.PopupNotify.Show("ChangeSkinItemInfoView", go => initDescription(go.GetComponent<ChangeGunGroupDescriptionView>())));
        }

        private void UseGun(BCChangeGunItemController cell)
        {
            GunKindInfo gun = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(cell.GunInfo.GunID);
            // Switches the gun locally at the cost of its first bullet multiple, then tells the
            // server.
            BCBattleController.Api.ChangeMyselfGunInGame(gun.ID, gun.BulletMultiple[0].Money);
            BCBattleController.Api.SendChangeGunIngame(gun.ID);
            // The data is updated first, so rows scrolled into view later show the new gun in use.
            foreach (InGameGunGroupInfo info in _guns)
            {
                info.IsInUse = info.GunID == gun.ID;
            }
            // Every visible row offers Use again, then the chosen row hides it.
            foreach (BCChangeGunItemController row in Scroller.ActiveCells)
            {
                row.ShowUseButton();
            }
            cell.HideUseButton();
        }

        public void ShowErrorMessage(Dictionary<string, object> dataResponse)
        {
            // The response's es key is looked up as a localisation key; with no text for it, the
            // key itself is shown.
            ErrorText.text = LanguageManager.api.GetKey(Utils.Get<string>(dataResponse, "es"));
        }

        /// <summary>The skin bought: the rows again, and the skin unlocked, ready to equip.</summary>
        public void BuySkinSuccess()
        {
            // Rebuilds ownership and reloads both lists, so the bought skin draws as owned.
            OnEnable();
            // The panel goes on the PopupNotify layer, named like its prefab.
            BCEquipmentUnlockSuccess unlocked = Instantiate(UnlockSuccess, BCViewHelper.Api.PopupNotify.transform);
            unlocked.name = UnlockSuccess.name;
            unlocked.Init(_buyingId, _buyingType, 0, true);
        }
    }
}
