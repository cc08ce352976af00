/*
 * Holds one player's profile, currencies, levels, equipped items and owned guns and wings, as
 * parsed from the server. Parse reads the full snapshot. UpdateExpValueEquiment later updates a
 * single gun or wing. The server sends "seconds left" values, and both paths turn them into
 * absolute expiry times in Unix seconds, which GunExpValueLeft turns back into seconds left.
 */
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public class PlayerBaseInfo
    {
        public int PlayerId;
        public string Nick;
        public long Gold;
        public long Gem;
        public long Ticket;
        public long Medal;
        public long Charm;
        public int Level;
        public int LevelExp;
        public int LevelTotalExp;
        public int VIPLevel;
        public int VIPExp;
        public int VipLevelTotalExp;
        public int Active_Gun;
        public int Active_GunGroup;
        public int Active_Wing;
        public int AchievementTitleID;
        public string Avatar;
        public int AvatarBorder;
        /// <summary>
        /// Owned wings: id to expiry time in Unix seconds, or 0 when the wing is owned for good.
        /// </summary>
        public Dictionary<int, long> WingActiveList = new Dictionary<int, long>();
        /// <summary>The guns owned (as WingActiveList): id → when the rent runs out (Unix seconds), 0 for good.</summary>
        public Dictionary<int, long> GunActiveList = new Dictionary<int, long>();

        public void Parse(Dictionary<string, object> data)
        {
            // Each key must match the server's spelling exactly; the case differs between keys,
            // such as "Gold" and "gem".
            PlayerId = Utils.Get<int>(data, "PlayerId", true);
            Nick = Utils.Get<string>(data, "Nick", true);
            Gold = Utils.Get<long>(data, "Gold", true);
            Gem = Utils.Get<long>(data, "gem", true);
            Ticket = Utils.Get<long>(data, "ticket", true);
            Medal = Utils.Get<long>(data, "medal", true);
            Charm = Utils.Get<long>(data, "charm", true);
            Level = Utils.Get<int>(data, "Level", true);
            LevelExp = Utils.Get<int>(data, "Exp", true);
            LevelTotalExp = Utils.Get<int>(data, "level_total_exp", true);
            VIPLevel = Utils.Get<int>(data, "vip_level", true);
            VIPExp = Utils.Get<int>(data, "vip_exp", true);
            VipLevelTotalExp = Utils.Get<int>(data, "vip_level_total_exp", true);
            Active_Gun = Utils.Get<int>(data, "Active_Gun", true);
            Active_GunGroup = Utils.Get<int>(data, "Active_GunGroup", true);
            Active_Wing = Utils.Get<int>(data, "Active_Wing", true);
            AchievementTitleID = Utils.Get<int>(data, "AchievementTitleID", true);
            Avatar = Utils.Get<string>(data, "Avatar", true);
            AvatarBorder = Utils.Get<int>(data, "AvatarBorder", true);
            // Both owned lists are rebuilt from scratch, so a snapshot without one of them leaves
            // that list empty.
            WingActiveList = ParseExpValues(Utils.Get<Dictionary<string, object>>(data, "WingActiveList"));
            GunActiveList = ParseExpValues(Utils.Get<Dictionary<string, object>>(data, "GunActiveList"));
        }

        /// <summary>id → seconds left (0: for good) as id → when it runs out.</summary>
        private static Dictionary<int, long> ParseExpValues(Dictionary<string, object> expValues)
        {
            var owned = new Dictionary<int, long>();
            if (expValues != null)
            {
                foreach (var item in expValues)
                {
                    // If 3600 seconds are left and the clock reads 1000, the stored expiry is
                    // 4600.
                    owned[item.Key.ToInt()] = ExpiryTime(Utils.Get<long>(expValues, item.Key, true));
                }
            }
            return owned;
        }

        private static long ExpiryTime(long expValue)
        {
            // Zero or a negative value becomes 0, which marks the item as owned for good.
            return expValue > 0 ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() + expValue : 0;
        }

        /// <summary>Seconds until the gun runs out; 0 when it is owned for good.</summary>
        public int GunExpValueLeft(int gunId)
        {
            // A gun that is not in GunActiveList throws KeyNotFoundException.
            long expiry = GunActiveList[gunId];
            // An expired rent reports 1 instead of 0, because 0 means owned for good. With expiry
            // 4600 and the clock at 4700, the result is 1.
            return expiry > 0 ? (int)Math.Max(1, expiry - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) : 0;
        }

        /// <summary>
        /// Returns the balance of Gold, Diamond (stored as Gem), Ticket or Medal; any other unit
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public long GetCurencyFromType(EnumChargeUnit unit)
        {
            switch (unit)
            {
                case EnumChargeUnit.Gold:
                    return Gold;
                case EnumChargeUnit.Diamond:
                    return Gem;
                case EnumChargeUnit.Ticket:
                    return Ticket;
                case EnumChargeUnit.Medal:
                    return Medal;
                default:
                    throw new ArgumentOutOfRangeException("unit", unit, null);
            }
        }

        /// <summary>A gun or wing bought, rented or renewed: "id", "type" (EQUIPMENT_TYPE), "exp_value" (seconds left, 0: for good).</summary>
        public void UpdateExpValueEquiment(Dictionary<string, object> data)
        {
            // Any type other than GUN is treated as a wing.
            var owned = (EQUIPMENT_TYPE)Utils.Get<int>(data, "type") == EQUIPMENT_TYPE.GUN ? GunActiveList : WingActiveList;
            // Overwrites any existing entry, so a renewal replaces the old expiry, and an
            // exp_value of 0 makes the item permanent.
            owned[Utils.Get<int>(data, "id")] = ExpiryTime(Utils.Get<long>(data, "exp_value"));
        }
    }
}
