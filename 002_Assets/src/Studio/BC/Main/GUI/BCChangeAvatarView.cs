/*
 * Lets the player pick an avatar from the config's Avatar list in a recycling scroller. A pick is
 * only kept in _selected, and the cells mark the pick, or the player's current avatar when nothing
 * is picked yet. OK sends the pick to the server; on "ec" 0 it stores the pick on the player,
 * refreshes the resource displays and closes. Each enable reloads the list and clears the pick.
 */
using System.Collections.Generic;
using TTBT.DynamicScroller;

namespace Studio.BC
{
    /// <summary>The avatar picker: the avatars of the config, the one picked is ticked; OK changes it.</summary>
    public class BCChangeAvatarView : BaseView, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public BCAvatarCellView PrefabItem;

        private List<Asset2dData> _avatars;
        private string _selected;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The list comes straight from the session config, keyed by
            // EnumDynamicImageType.Avatar.
            _avatars = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar];
            // A cleared pick makes the cells mark the avatar the player has now.
            _selected = null;
            Scroller.Delegate = this;
            Scroller.ReloadData();
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return _avatars.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            // Every cell takes the height of the prefab's RectTransform.
            return PrefabItem.GetComponent<UnityEngine.RectTransform>().rect.size.y;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var cell = scroller.GetCellView(PrefabItem, dataIndex) as BCAvatarCellView;
            cell.SetData(_avatars[dataIndex]);
            // Cells scrolled into view later use the same rule, so a pick stays marked after
            // recycling.
            cell.EnableSelected(_avatars[dataIndex].Id == (_selected ?? BCModel.Api.Player.InfoBase.Avatar));
            cell.OnClickAction = OnClickAvatar;
            return cell;
        }

        private void OnClickAvatar(BCAvatarCellView cell)
        {
            // Only the cells on screen are re-marked here; the others are marked by GetCellView
            // when they appear.
            foreach (BCAvatarCellView other in Scroller.ActiveCells)
            {
                other.EnableSelected(other == cell);
            }
            _selected = cell.id;
        }

        public void OnClickOK()
        {
            // With nothing picked, OK just closes and sends nothing.
            if (_selected == null)
            {
                Close();
                return;
            }
            // Captured before the call, so the callback stores the id that was sent even if the
            // pick changes meanwhile.
            string id = _selected;
            BCGameService.Api.ChangeAvatar(id, response =>
            {
                // On any nonzero "ec" the popup stays open and nothing changes.
                if (response.Get<int>("ec") != 0) return;
                BCModel.Api.Player.InfoBase.Avatar = id;
                BCGameController.Api.OnUpdateUserResources();
                Close();
            });
        }
    }
}
