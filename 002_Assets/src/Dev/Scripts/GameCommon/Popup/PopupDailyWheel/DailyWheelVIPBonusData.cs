/*
 * One row of the VIP bonus list: a VIP level, its bonus percentage and whether it is the player's
 * level.
 */
namespace Studio.BC
{
    public class DailyWheelVIPBonusData
    {
        public int VIP;
        public int BonusPercent;
        public bool IsSelected;

        public DailyWheelVIPBonusData Parse(int vip, int bonusPercent, bool isSelected)
        {
            VIP = vip;
            BonusPercent = bonusPercent;
            IsSelected = isSelected;
            return this;
        }
    }
}
