/*
 * Parses one milestone from a detail dictionary: the quest fields are copied as numbers, and the
 * reward list comes from the session config's common reward suite.
 */
using System.Collections.Generic;

namespace Studio.BC
{
    public class EventMileStoneData
    {
        public int EventDetailId;
        public EnumMilestoneStatus Status { get; set; }
        public int QuestType;
        public int QuestTarget;
        public long QuestQuantity;
        public List<ItemData> Reward = new List<ItemData>();

        /// <summary>
        /// Fills this instance and returns it, so it can be chained after new. Status is not read
        /// from the data and stays at its default, None (0).
        /// </summary>
        public EventMileStoneData Parse(Dictionary<string, object> data)
        {
            EventDetailId = Utils.Get<int>(data, "event_detail_id", true);
            QuestType = Utils.Get<int>(data, "quest_type", true);
            QuestTarget = Utils.Get<int>(data, "quest_target", true);
            QuestQuantity = Utils.Get<long>(data, "quest_quantity", true);
            // Replaces the empty default list with the items of the suite named by
            // suite_common_id, looked up in BCCache's config.
            Reward = BCCache.Api.DataConfig.GetSuiteCommonRewards(Utils.Get<int>(data, "suite_common_id", true));
            return this;
        }
    }
}
