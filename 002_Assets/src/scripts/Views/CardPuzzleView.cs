/*
 * A popup that lists the card puzzle rewards a player can exchange and sends the exchange request.
 * SetData takes a server response holding the player's puzzle quantity and the ids of offered
 * items, keeps only the config child items with those ids, and reloads the scroller, which builds
 * cells through GetCellCount, GetCellSize and GetCellView. A Use click asks for confirmation, then
 * calls CardPuzzleUse with the shop id and item id, and either updates the quantity or shows a
 * message chosen by the response code.
 */
namespace Studio.BC
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using TTBT.DynamicScroller;

    public class CardPuzzleView : MonoBehaviour, IDynamicScrollerDelegate
    {
        // base UI
        public Text2 NoteTxt;
        public Text2 TitleTxt;
    
        public ImageUIHelper PuzzleIcon;
        public Text2 CardPuzzleQuantityTxt;
    
        public Button CloseButton;
    
        // scroller
        public DynamicScroller Scroller;
        public CardPuzzleItemView PrefabItem;

        private CardPuzzleData _configData;
        private List<CardPuzzleChildData> _cardPuzzleListData;
        private float _cellWidth;
        private int _quantity;

        /// <summary>
        /// Creates the list on first read so the scroller can count cells before SetData has run.
        /// </summary>
        public List<CardPuzzleChildData> CardPuzzleListData
        {
            get
            {
                if (this._cardPuzzleListData == null)
                    this._cardPuzzleListData = new List<CardPuzzleChildData>();
                return this._cardPuzzleListData;
            }
        }

        public int GetCellCount(DynamicScroller scroller)
        {
            return CardPuzzleListData.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            return _cellWidth;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            var item = scroller.GetCellView(PrefabItem, dataIndex) as CardPuzzleItemView;
            item.SetData(CardPuzzleListData[dataIndex]);
            item.OnClickAction = this.OnClickUse;

            return item;
        }

        private void Awake()
        {
            // Every cell gets the prefab's height, read once here, and GetCellSize returns it for
            // every index.
            this._cellWidth = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            // The template item is hidden so that only cells created by the scroller are shown.
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
        
            this.CloseButton.AddClickListener("Card_Puzzle_View", OnCloseButtonClick);
        }

        public void SetData(Dictionary<string, object> dataResponse, CardPuzzleData configData)
        {
            // Without config, the view reports failure and closes at once.
            if (configData == null)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED_SHOW"));
                OnCloseButtonClick();
                return;
            }
            this._configData = configData;
        
            _quantity = Utils.Get<int>(dataResponse, "quantity", true);
            var listData = Utils.Get<List<object>>(dataResponse, "items", true);
            List<int> listIntData = new List<int>();
            // Each entry of "items" is unboxed to int, so an element boxed as any other type
            // throws InvalidCastException.
            foreach (int i in listData) {
                listIntData.Add(i);
            }

            if (this.TitleTxt != null)
            {
                this.TitleTxt.SetLocalize(configData.Name, null);
            }
            if (this.NoteTxt != null)
            {
                this.NoteTxt.SetLocalize(configData.Desc, null);
            }
            if (this.PuzzleIcon != null)
            {
                this.PuzzleIcon.SetSprite(configData.IconAsset2d, false);
            }
            if (this.CardPuzzleQuantityTxt != null)
            {
                this.CardPuzzleQuantityTxt.text = this._quantity.ToString();
            }

            // The list follows the dictionary's enumeration order rather than the order of ids in
            // the response, and offered ids with no config item are skipped.
            _cardPuzzleListData = new List<CardPuzzleChildData>();
            foreach (var item in configData.childItemDict.Values)
            {
                if (listIntData.Contains(item.id))
                {
                    CardPuzzleListData.Add(item);
                }
            }
                    
            Scroller.ReloadData(true);
        }

        public void OnCloseButtonClick()
        {
            BCViewHelper.Api.Popup.Hide("CardPuzzleView");
        }

        public void OnClickUse(CardPuzzleItemView itemView)
        {
            // A null item view counts as a failure and closes the popup.
            if (itemView == null)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED"));
                OnCloseButtonClick();
                return;
            }
            // Runs only if the player accepts the confirm box, whose text shows the card type,
            // value and requirement.
            void exchangeAction()
            {
                BCViewHelper.Api.ShowLoading();
                BCGameController.Api.CardPuzzleUse((dataResponse) => {
                    BCViewHelper.Api.HideLoading();
                    var ec = Utils.Get<int>(dataResponse, "ec", true);
                    // On ec 0 the shown quantity drops by the item's requirement locally, without
                    // reading a new count from the response; for example, 12 with a requirement of
                    // 5 shows 7.
                    if (ec == 0)
                    {
                        _quantity -= itemView.GetItemRequirement();
                        if (this.CardPuzzleQuantityTxt != null)
                        {
                            this.CardPuzzleQuantityTxt.text = _quantity.ToString();
                        }
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_SUCCESS"));
                    }
                    else if (ec == 191)
                    {
                        // On code 191 the card puzzle is hidden through ShowCardPuzzle(false) and
                        // the out-of-date message is shown; for shop id 85 the puzzle card button
                        // flag is also turned off.
                        if(this._configData.ShopId == 85)
                        {
                            BCConfig.Api.isShowPuzzleCardButton = false;
                        }
                        BCGameController.Api.ShowCardPuzzle(false);
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_OUTOFDATE"));
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED"));
                    }
                }, this._configData.ShopId, itemView.GetItemID());
            }
            BCViewHelper.Api.ShowConfirmBox(
             LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_CONFIRM", new string[] {
                                        itemView.GetItemCardType().ToString(),
                                        itemView.GetItemValue().ToString(),
                                        itemView.GetItemRequirement().ToString() }),
                                        exchangeAction);
        }
    }
}
