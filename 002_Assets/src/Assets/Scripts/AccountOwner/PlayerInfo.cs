/*
 * Keeps the player's server-sourced state: a base-info block, an inventory and the server time at
 * load. Parse marks the object initialized and stores 'time_server'. It then hands the
 * 'playerBase' and 'inventory' sub-dictionaries to the lazily created PlayerBaseInfo and
 * Inventory, which parse them in place.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class PlayerInfo
    {
        private bool _isInited;
        private PlayerBaseInfo _infoBase;
        private Inventory _inventory;
        public long BeginTimeStamp;

        /// <summary>
        /// Becomes true on the first Parse and is never reset to false in this class.
        /// </summary>
        public bool IsInited
        {
            get { return _isInited; }
        }

        public PlayerBaseInfo InfoBase
        {
            get
            {
                if (_infoBase == null)
                {
                    _infoBase = new PlayerBaseInfo();
                }

                return _infoBase;
            }
        }


        /// <summary>
        /// Thông tin Inventory của Player
        /// </summary>
        public Inventory Inventory
        {
            get
            {
                if (_inventory == null)
                {
                    _inventory = new Inventory();
                }

                return _inventory;
            }
            // Lets callers swap in a different Inventory; assigning null makes the next read
            // create a fresh empty one.
            set { _inventory = value; }
        }

        public PlayerInfo()
        { 
             
        }

        public PlayerInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            _isInited = true;
            BeginTimeStamp = Utils.Get<long>(data,"time_server");
            
            var playerBaseInfo = Utils.Get<Dictionary<string,object>>(data, "playerBase");
            InfoBase.Parse(playerBaseInfo);

            ParseInventory(data);
        }

        private void ParseInventory(Dictionary<string,object> data)
        {
            var inventoryParams = Utils.Get<Dictionary<string, object>>(data, "inventory");
            Inventory.Parse(inventoryParams);
        }
    }
}
