/*
 * Describes one mail message: localization ids and parameters for its title and description,
 * dates, type, status and attached rewards. Parse reads everything from a server dictionary. On
 * each call it empties and refills the parameter and reward lists, and it builds consumable and
 * skill rewards by cloning entries from the cached data config. The collection getters create
 * their lists on first read, so they never return null.
 */
using System.Collections.Generic;
using System;
using Studio;
using Studio.BC;

public class MailItemData
{
    public int Id;
    public string TitleLocId;
    private List<string> _titleLocParam;
    public string DescLocId;
    private List<string> _descLocParam;
    private List<ItemData> _rewards;
    private DateTime _createDate;
    private DateTime _expiredDate;
    public EnumMailItemType Type;
    public EnumMailItemStatus Status;
    public string Name;
    public int From;
    /// <summary>
    /// Trả về chuỗi localization cho title, không phải kiểu chuỗi thẳng
    /// </summary>
    public List<string> TitleLocParam
    {
        get
        {
            if (_titleLocParam == null)
            {
                _titleLocParam = new List<string>();
            }

            return _titleLocParam;
        }
    }
    /// <summary>
    /// Trả về chuỗi localization cho desc, không phải kiểu chuỗi thẳng
    /// </summary>
    public List<string> DescLocParam
    {
        get
        {
            if (_descLocParam == null)
            {
                _descLocParam = new List<string>();
            }

            return _descLocParam;
        }
    }

    public List<ItemData> Rewards
    {
        get
        {
            if (_rewards == null)
            {
                _rewards = new List<ItemData>();
            }

            return _rewards;
        }
        set { _rewards = value; }
    }

    public DateTime CreateDate
    {
        get { return _createDate; }
    }

    public DateTime ExpiredDate
    {
        get { return _expiredDate; }
    }

    public MailItemData()
    {
    }

    public MailItemData(Dictionary<string, object> data)
    {
        Parse(data);
    }

    public void Parse(Dictionary<string, object> data)
    {
        // On a new instance both date fields start at DateTime.MinValue, so 'date_expired' is
        // taken as a tick count from that origin and 'date' as a millisecond count.
        Id = Utils.Get<int>(data, "id");
        long tick = Utils.Get<long>(data, "date_expired");
        _expiredDate = ExpiredDate.AddTicks(tick);
        tick = Utils.Get<long>(data, "date");
        _createDate = CreateDate.AddMilliseconds(tick);

        TitleLocId = Utils.Get<string>(data, "title_loc_id");

        // Each parameter is stored through ToString, so a number sent by the server becomes its
        // string form; for example, 5 becomes "5". A missing list leaves TitleLocParam empty.
        List<object> titleLocParam = Utils.Get<List<Object>>(data, "title_loc_param");
        TitleLocParam.Clear();
        if (titleLocParam != null)
        {
            foreach (Object param in titleLocParam)
            {
                TitleLocParam.Add(param.ToString());
            }
        }

        DescLocId = Utils.Get<string>(data, "desc_loc_id");

        List<object> descLocParam = Utils.Get<List<Object>>(data, "desc_loc_param");
        DescLocParam.Clear();
        if (descLocParam != null)
        {
            foreach (Object param in descLocParam)
            {
                DescLocParam.Add(param.ToString());
            }
        }

        // The key 'Type' is capitalized, unlike the other keys read here.
        Type = (EnumMailItemType)Utils.Get<int>(data, "Type");
        Status = (EnumMailItemStatus)Utils.Get<int>(data, "status");

        Rewards.Clear();
        List<object> listRewards = Utils.Get<List<Object>>(data, "items");
        // Each element must be a dictionary because the foreach casts it. Rewards of type None, or
        // of a type not listed below, are dropped.
        if (listRewards != null)
            foreach (Dictionary<string, object> itemData in listRewards)
            {
                EnumItemType iType = (EnumItemType)Utils.Get<int>(itemData, "itemGroupType");
                switch (iType)
                {
                    case EnumItemType.None:
                        break;

                    case EnumItemType.Consumable:
                        {
                            int id = Utils.Get<int>(itemData, "shop_id");
                            // An id missing from ListConsumable drops the reward without notice.
                            // The config entry is deep-cloned before Quantity is set, so the
                            // shared cached item keeps its values; for example, shop_id 5 with
                            // quantity 3 adds a copy of entry 5 whose Quantity is 3.
                            if (BCCache.Api.DataConfig.ListConsumable.ContainsKey(id))
                            {
                                ConsumableItemData cItem = BCCache.Api.DataConfig.ListConsumable[id];
                                cItem = BCUtils.DeepClone(cItem);
                                cItem.Quantity = Utils.Get<int>(itemData, "quantity");
                                Rewards.Add(cItem);
                            }
                            break;
                        }
                    case EnumItemType.SkillItem:
                        {
                            int id = Utils.Get<int>(itemData, "shop_id");
                            // Same lookup-and-clone as for consumables, but against SkillInfos.
                            if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(id))
                            {
                                SkillItemData skillItem = BCCache.Api.DataConfig.SkillInfos[id];
                                skillItem = BCUtils.DeepClone(skillItem);
                                skillItem.Quantity = Utils.Get<int>(itemData, "quantity");
                                Rewards.Add(skillItem);
                            }
                            break;
                        }
                    case EnumItemType.ResourcesGold:
                    case EnumItemType.ResourcesGem:
                    case EnumItemType.ResourcesTicket:
                    case EnumItemType.ResourcesMedal:
                    case EnumItemType.ResourcesCharm:
                        // Currency rewards need no shop lookup; ItemData builds them straight from
                        // the entry.
                        Rewards.Add(new ItemData(itemData));
                        break;
                    default:
                        break;
                }
            }
    }
}
