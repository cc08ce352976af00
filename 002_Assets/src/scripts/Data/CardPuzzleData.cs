/*
 * Turns a raw dictionary record into a card puzzle config: the shop id, name, description and icon
 * fields, plus one child item for each entry in the "items" list, indexed by item id.
 * CardPuzzleData.Parse builds each child through CardPuzzleChildData.Parse and stores it in
 * childItemDict, where a later entry with the same id replaces the earlier one.
 */
using System.Collections.Generic;


namespace Studio.BC
{
    public class CardPuzzleData
    {
        public int ShopId;

        public string Name;
        public string Desc;
        public string IconAsset2d;

        /// <summary>
        /// Stays null when "items" is absent or empty, so readers must check it before enumerating.
        /// </summary>
        public Dictionary<int, CardPuzzleChildData> childItemDict;

        public CardPuzzleData Parse(Dictionary<string, object> Data)
        {
            this.ShopId = Utils.Get<int>(Data, "shop_id", true);
        
            this.Name = Utils.Get<string>(Data, "name", true);
            this.Desc = Utils.Get<string>(Data, "desc", true);
            this.IconAsset2d = Utils.Get<string>(Data, "asset2d", true);

            // card puzzle child
            var listData = Utils.Get<List<object>>(Data, "items", true);
            if (listData != null && listData.Count > 0)
            {
                this.childItemDict = new Dictionary<int, CardPuzzleChildData>();
                // Each list element is cast to Dictionary<string, object>; an element of any other
                // type throws InvalidCastException here.
                foreach (Dictionary<string, object> item in listData)
                {
                    var childItem = new CardPuzzleChildData().Parse(item);
                    // Duplicate ids keep the last parsed entry: items with ids 4, 7, 4 leave two
                    // keys, and key 4 holds the third item.
                    if(this.childItemDict.ContainsKey(childItem.id) == false)
                    {
                        this.childItemDict.Add(childItem.id, childItem);
                    }
                    else
                    {
                        this.childItemDict[childItem.id] = childItem;
                    }
                }
            }

            return this;
        }
    }
    public class CardPuzzleChildData
    {
        public int id;
        public PuzzleCardType card_type;
        public int value;
        public string loc_id_name;
        public int puzzle_require;
        public string asset2d;

        public CardPuzzleChildData Parse(Dictionary<string, object> Data)
        {
            this.id = Utils.Get<int>(Data, "id", true);
            // card_type arrives as an int and is cast to PuzzleCardType with no range check, so an
            // unknown number becomes an unnamed enum value.
            this.card_type = (PuzzleCardType)Utils.Get<int>(Data, "card_type", true);
            this.value = Utils.Get<int>(Data, "value", true);
            this.loc_id_name = Utils.Get<string>(Data, "loc_id_name", true);
            this.puzzle_require = Utils.Get<int>(Data, "puzzle_require", true);
            this.asset2d = Utils.Get<string>(Data, "asset2d", true);

            return this;
        }
    }
}
