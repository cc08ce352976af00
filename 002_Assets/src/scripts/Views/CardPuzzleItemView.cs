/*
 * Shows one card puzzle child item as a scroller cell, with its sprite, a name chosen by card type
 * and a description holding the required puzzle count, and reports Use clicks to OnClickAction.
 * The getters let the owner read the bound item's id, value, type and requirement, returning -1 or
 * NONE when no data is bound.
 */
namespace Studio.BC
{
    using UnityEngine;
    using UnityEngine.UI;
    using TTBT.DynamicScroller;

    public class CardPuzzleItemView : DynamicScrollerCellView
    {
        public ImageUIHelper Asset2d;
        public Text2 Name;
        public Text2 Desc;
        public Button UseButton;

        private CardPuzzleChildData puzzleData;
        
        public System.Action<CardPuzzleItemView> OnClickAction;

        public void SetData(CardPuzzleChildData Data)
        {
            this.puzzleData = Data;
            // assignment
            if (this.Asset2d != null)
            {
                this.Asset2d.SetSprite(Data.asset2d, false);
            }
            if (this.Name != null)
            {
                // SAMI_DRAGON uses the item's own localisation id; every other type, listed or
                // not, shares one template filled with the card type and value.
                switch(Data.card_type)
                {
                    case PuzzleCardType.SAMI_DRAGON:
                    this.Name.SetLocalize(Data.loc_id_name, null);
                        break;
                    case PuzzleCardType.CARD_NUM_RANKING_LIST_POWER:
                    case PuzzleCardType.CARD_NUM_RANKING_LIST_CHIP_PAWN:
                    default:
                        // The first token is the enum's name string, not a localised name.
                        this.Name.SetLocalize("ID_GUI_CARD_PUZZLE_NAME", new string[] { this.puzzleData.card_type.ToString(), this.puzzleData.value.ToString() });
                        break;
                }
            }
            if (this.Desc != null)
            {
                this.Desc.SetLocalize("ID_GUI_CARD_PUZZLE_DESC", new string[] { this.puzzleData.puzzle_require.ToString() });
            }
            if (this.UseButton != null)
            {
                this.UseButton.AddClickListener("Card Puzzle", this.OnUseButtonClick);
            }
        }

        /// <summary>
        /// Passes this cell so the owner can read the bound item through the getters below.
        /// </summary>
        public void OnUseButtonClick()
        {
            if (OnClickAction == null)
                return;
            OnClickAction.Invoke(this);
        }
    
        public int GetItemID()
        {
            if (this.puzzleData != null)
                return this.puzzleData.id;
            return -1;
        }
        public int GetItemValue()
        {
            if (this.puzzleData != null)
                return this.puzzleData.value;
            return -1;
        }
        public PuzzleCardType GetItemCardType()
        {
            if (this.puzzleData != null)
                return this.puzzleData.card_type;
            return PuzzleCardType.NONE;
        }
        public int GetItemRequirement()
        {
            if (this.puzzleData != null)
                return this.puzzleData.puzzle_require;
            return -1;
        }
    }
}
