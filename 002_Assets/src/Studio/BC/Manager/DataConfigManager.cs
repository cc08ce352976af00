/*
 * Holds game configuration tables that are rebuilt from JSON text and then read through lookup
 * helpers. LoadData takes a config name and its raw JSON, turns it into a dictionary with
 * Utils.JsonToDictionary, and refills the table that matches the name; names with no case are kept
 * as raw text in RawDataConfig. The reward, item and fish helpers read across these tables.
 * GetSuiteCommonRewards and GetSuiteDropRateRewards resolve entries against SkillInfos and
 * ListConsumable, so those tables must be loaded before the suites' skill and consumable entries
 * can produce rewards. Every collection property creates an empty collection on first read, so
 * readers get an empty table rather than null before any load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.BC;
using Newtonsoft.Json;



public class DataConfigManager
{
    /// <summary>
    /// Keyed by SuiteCommonId. The getter creates an empty dictionary on first access. Assigning
    /// null through the setter just makes the next read create a fresh empty one.
    /// </summary>
    Dictionary<int, SuiteCommonData> _suiteCommonData;
    public Dictionary<int, SuiteCommonData> SuiteCommonData { get
        {
            if (_suiteCommonData is null)
            {
                _suiteCommonData = new Dictionary<int, SuiteCommonData>();
            }
            return _suiteCommonData;
        }
        set => _suiteCommonData = value;
    }
    /// <summary>
    /// Keyed by SuiteDropRateId. It follows the same lazy-creation and setter rules as
    /// SuiteCommonData.
    /// </summary>
    Dictionary<int, SuiteDropRateData> _suiteDropRateData;
    public Dictionary<int, SuiteDropRateData> SuiteDropRateData { get
        {
            if(_suiteDropRateData is null)
            {
                _suiteDropRateData = new Dictionary<int, SuiteDropRateData>();
            }
            return _suiteDropRateData;
        }
        set => _suiteDropRateData = value;
    }  
    /// <summary>
    /// Keyed by ShopId. After each "consumable_item" load, the setter replaces this with a new
    /// dictionary filled in PriorityOrder order, so a reference taken before the load is not the
    /// one later reads return.
    /// </summary>
    private Dictionary<int, ConsumableItemData> _listConsumable;
    public Dictionary<int, ConsumableItemData> ListConsumable { 
        get
        {
            if (_listConsumable is null)
            {
                _listConsumable = new Dictionary<int, ConsumableItemData>();
            }
            return _listConsumable;
        } 
        set => _listConsumable = value; 
    }
    /// <summary>
    /// There is no setter, so LoadData clears and refills this same list instance, and callers
    /// holding the list see the new contents.
    /// </summary>
    private List<LifeQuestItemData> _listLifeQuest;
    public List<LifeQuestItemData> ListLifeQuest
    {
        get
        {
            if (this._listLifeQuest == null)
            {
                this._listLifeQuest = new List<LifeQuestItemData>();
            }
            return this._listLifeQuest;
        }
    }
    private List<AchievementItemData> _listAchievement;
    public List<AchievementItemData> ListAchievement { 
        get
        {
            if (_listAchievement is null)
            {
                _listAchievement = new List<AchievementItemData>();
            }
            return _listAchievement;
        }
    }
    /// <summary>
    /// Holds one list per image type. A load replaces only its own type's entry. When a load yields
    /// no assets, the type has no key at all, so readers must check ContainsKey instead of
    /// expecting an empty list.
    /// </summary>
    private Dictionary<EnumDynamicImageType, List<Asset2dData>> _asset2d;
    public Dictionary<EnumDynamicImageType, List<Asset2dData>> Asset2d
    {
        get
        {
            if (this._asset2d == null)
            {
                this._asset2d = new Dictionary<EnumDynamicImageType, List<Asset2dData>>();
            }
            return this._asset2d;
        }
    }
    /// <summary>
    /// Kept sorted by Order after each "cash_shop" load. FindShopSkillItemBaseOnShopID scans it in
    /// that order.
    /// </summary>
    private List<ShopItemData> _Shop;
    public List<ShopItemData> Shop
    {
        get
        {
            if(_Shop is null)
            {
                _Shop = new List<ShopItemData>();
            }
            return _Shop;
        }
    }
    /// <summary>
    /// Stores the unparsed JSON text for any config name that LoadData has no case for, keyed by
    /// that name. A later load with the same name overwrites the text.
    /// </summary>
    private Dictionary<string, string> _rawDataConfig;
    public Dictionary<string, string> RawDataConfig
    {
        get
        {
            if (this._rawDataConfig == null)
            {
                this._rawDataConfig = new Dictionary<string, string>();
            }
            return this._rawDataConfig;
        }
    }

    /// <summary>
    /// Keyed by FishKind. It has no setter, so LoadData writes the reordered dictionary straight to
    /// the backing field. A reference taken before a "fish_wiki" load is then not the dictionary
    /// later reads return.
    /// </summary>
    private Dictionary<int, FishWikiData> _fishWiki;
    public Dictionary<int, FishWikiData> FishWiki
    {
        get
        {
            if (this._fishWiki == null)
            {
                this._fishWiki = new Dictionary<int, FishWikiData>();
            }
            return this._fishWiki;
        }
    }
    /// <summary>
    /// Keyed by EffectId and filled from the "fish_special_effect_info" array of the "fish_wiki"
    /// payload.
    /// </summary>
    private Dictionary<int, SpecialFishEffectData> _specialFishFx;
    public Dictionary<int, SpecialFishEffectData> SpecialFishFx
    {
        get
        {
            if (this._specialFishFx == null)
            {
                this._specialFishFx = new Dictionary<int, SpecialFishEffectData>();
            }
            return this._specialFishFx;
        }
    }
    /// <summary>
    /// Keyed by the VIP Level value of each entry.
    /// </summary>
    private Dictionary<int, VipItemData> _vipInfo;
    public Dictionary<int, VipItemData> VipInfo { 
        get
        {
            if(_vipInfo is null)
            {
                _vipInfo = new Dictionary<int, VipItemData>();
            }    
            return _vipInfo;
        }
    }
    private List<LimitFunctionData> _limitFunction;
    public List<LimitFunctionData> LimitFunction { 
        get
        {
            if(_limitFunction is null)
            {
                _limitFunction = new List<LimitFunctionData>();
            }
            return _limitFunction;
        }
    }
    /// <summary>
    /// This property has no lazy creation, so it stays null until a "gun_config" load assigns the
    /// result of GunConfigData.Parse.
    /// </summary>
    private GunConfigData _skins;
    public GunConfigData Skins { get => _skins; set => _skins = value; }
    
    /// <summary>
    /// Keyed by ShopId. GetSkillBaseOnSkillID searches the Id field instead, so it cannot use the
    /// key.
    /// </summary>
    private Dictionary<int, SkillItemData> _skillInfos;
    public Dictionary<int, SkillItemData> SkillInfos { 
        get
        {
            if(_skillInfos is null)
            {
                _skillInfos = new Dictionary<int, SkillItemData>();
            }
            return _skillInfos;
        } 
    }
    /// <summary>
    /// Not filled by any case of LoadData; it only gets the lazy empty dictionary here.
    /// </summary>
    private Dictionary<int, IngameSkillData> _ingameSkillData;
    public Dictionary<int, IngameSkillData> IngameSkillData
    {
        get
        {
            if (_ingameSkillData is null)
            {
                _ingameSkillData = new Dictionary<int, IngameSkillData>();
            }
            return _ingameSkillData;
        }
    }
    /// <summary>
    /// Like IngameSkillData, this is only lazily created here and no LoadData case writes it.
    /// </summary>
    private Dictionary<int, SkillHintData> _skillHint;
    public Dictionary<int, SkillHintData> SkillHint
    {
        get
        {
            if (_skillHint is null)
            {
                _skillHint = new Dictionary<int, SkillHintData>();
            }
            return _skillHint;
        }
    }
    private List<ChatInfo> _chatInfos;
    public List<ChatInfo> ChatInfos
    {
        get
        {
            if (_chatInfos is null)
            {
                _chatInfos = new List<ChatInfo>();
            }
            return _chatInfos;
        }
    }
    private List<ChallengeData> _challenges;
    public List<ChallengeData> Challenges { 
        get
        {
            if(_challenges is null)
            {
                _challenges = new List<ChallengeData>();
            }    
            return _challenges;    
        }
    }
    private Dictionary<int, FishAnimationData> _fishAnimations;
    public Dictionary<int, FishAnimationData> FishAnimations
    {
        get
        {
            if (_fishAnimations is null)
            {
                _fishAnimations = new Dictionary<int, FishAnimationData>();
            }
            return _fishAnimations;
        }
    }

    /// <summary>
    /// Keyed by FishKingId and filled from the "fish_king_info" array of the "fish_wiki" payload.
    /// </summary>
    Dictionary<int, FishKingData> _fishKingData;
    public Dictionary<int, FishKingData> FishKingData
    {
        get
        {
            if (_fishKingData is null)
            {
                _fishKingData = new Dictionary<int, FishKingData>();
            }
            return _fishKingData;
        }
    }
    /// <summary>
    /// Keyed by Pos. The setter exists so LoadData can swap in a copy ordered by Pos.
    /// </summary>
    private Dictionary<int, TournamentData> _tournamentDatas;
    public Dictionary<int, TournamentData> TournamentDatas { 
        get
        {
            if (_tournamentDatas is null)
            {
                _tournamentDatas = new Dictionary<int, TournamentData>();
            }
            return _tournamentDatas;
        }
        set { _tournamentDatas = value;}
    }
    private List<NonBattleData> _nonbattleDatas;
    public List<NonBattleData> NonBattleDatas { 
        get
        {
            if (_nonbattleDatas is null)
            {
                _nonbattleDatas = new List<NonBattleData>();
            }    
            return _nonbattleDatas;
        }
    }
    /// <summary>
    /// Center and bottom button data share the BCCentralViewData type. Neither is written by
    /// LoadData, so both start empty.
    /// </summary>
    private Dictionary<int, BCCentralViewData> _centerButtonViewDatas;
    public Dictionary<int, BCCentralViewData> CenterButtonViewDatas
    {
        get
        {
            if (_centerButtonViewDatas is null)
            {
                _centerButtonViewDatas = new Dictionary<int, BCCentralViewData>();
            }
            return _centerButtonViewDatas;
        }
    }
    private Dictionary<int, BCCentralViewData> _bottomButtonViewDatas;
    public Dictionary<int, BCCentralViewData> BottomButtonViewDatas
    {
        get
        {
            if (_bottomButtonViewDatas is null)
            {
                _bottomButtonViewDatas = new Dictionary<int, BCCentralViewData>();
            }
            return _bottomButtonViewDatas;
        }
    }
    private Dictionary<int, StationData> _stationData;
    public Dictionary<int, StationData> StationData
    {
        get
        {
            if (_stationData is null)
            {
                _stationData = new Dictionary<int, StationData>();
            }
            return _stationData;
        }
    }
    /// <summary>
    /// Keyed by the ID returned from BCPKData.Parse.
    /// </summary>
    private Dictionary<int, BCPKData> _pkData;
    public Dictionary<int, BCPKData> PKData { get
        {
            if (_pkData is null)
            {
                _pkData = new Dictionary<int, BCPKData>();
            }
            return _pkData;
        } }

    /// <summary>
    /// A plain field with no lazy creation. LoadData has no case for it, so it is null until
    /// something assigns it.
    /// </summary>
    public OneTwoThreeData OneTwoThreeConfigData;

    /// <summary>
    /// Keyed by ShopId. A load only replaces it when the array has at least one element.
    /// </summary>
    private Dictionary<int, CardPuzzleData> _cardPuzzleDictData;
    public Dictionary<int, CardPuzzleData> CardPuzzleDictData
    {
        get
        {
            if (_cardPuzzleDictData is null)
            {
                _cardPuzzleDictData = new Dictionary<int, CardPuzzleData>();
            }
            return _cardPuzzleDictData;
        }
    }

    /// <summary>
    /// Dispatches on the exact config name; spelling must match the case labels, including
    /// "achivement" and "avatar_boder_info". Cases differ in edge handling. Tables keyed with Add
    /// throw ArgumentException on a duplicate key partway through a load, leaving the table half
    /// filled. The consumable and suite cases overwrite duplicates, so the last entry wins. Each
    /// array element is cast to Dictionary&lt;string, object&gt;, and an element of any other type
    /// throws InvalidCastException.
    /// </summary>
    public void LoadData(string configName, string data)
    {
        Dictionary<string, object> json = Utils.JsonToDictionary(data);

        switch (configName)
        {
            // Example: ShopIds 10, 20 and 30 with PriorityOrder 3, 1 and 2 end up inserted as 20,
            // 30, 10 by the reorder below.
            case "consumable_item":
                List<object> datas = Utils.Get<List<object>>(json, "items", true);
                // The table is cleared before the null check, so a payload without "items" empties
                // it. The quest and achievement cases behave differently and keep their old
                // contents.
                ListConsumable.Clear();
                if (datas is not null)
                {
                    foreach (Dictionary<string, object> i in datas)
                    {
                        ConsumableItemData item = new ConsumableItemData(i);
                        // A repeated ShopId replaces the earlier entry, so the last occurrence in
                        // the array wins.
                        if (!ListConsumable.ContainsKey(item.ShopId))
                        {
                            ListConsumable.Add(item.ShopId, item);
                        }
                        else
                        {
                            ListConsumable[item.ShopId] = item; 
                        }                        
                    }
                }
                // OrderBy is stable, so equal PriorityOrder values keep their array order.
                // ToDictionary cannot hit a duplicate here because the keys are already unique.
                // Enumeration order then depends on insertion order.
                ListConsumable = ListConsumable.Values.OrderBy(a => a.PriorityOrder).ToDictionary(a => a.ShopId);
                break;
            case "suite_common":
                List<object> suites_common = Utils.Get<List<object>>(json, "items", true);
                // As with consumables, the table is cleared even when "items" is missing, and a
                // repeated SuiteCommonId keeps the last entry.
                SuiteCommonData.Clear();
                if (suites_common is not null)
                {
                    foreach (Dictionary<string, object> i in suites_common)
                    {
                        SuiteCommonData item = new SuiteCommonData(i);
                        if (!SuiteCommonData.ContainsKey(item.SuiteCommonId))
                        {
                            SuiteCommonData.Add(item.SuiteCommonId, item);
                        }
                        else
                        {
                            SuiteCommonData[item.SuiteCommonId] = item;
                        }
                    }
                }
                break;
            case "suite_drop_rate":
                List<object> suites_drop_rate = Utils.Get<List<object>>(json, "items", true);
                // The table is cleared unconditionally, and a repeated SuiteDropRateId keeps the
                // last entry.
                SuiteDropRateData.Clear();
                if (suites_drop_rate is not null)
                {
                    foreach (Dictionary<string, object> i in suites_drop_rate)
                    {
                        SuiteDropRateData item = new SuiteDropRateData(i);
                        if (!SuiteDropRateData.ContainsKey(item.SuiteDropRateId))
                        {
                            SuiteDropRateData.Add(item.SuiteDropRateId, item);
                        }
                        else
                        {
                            SuiteDropRateData[item.SuiteDropRateId] = item;
                        }
                    }
                }
                break;
            case "quest_life":
                List<object> listQuestDatas = Utils.Get<List<object>>(json, "items", true);
                // The list is cleared only when "items" exists, so a payload without it keeps the
                // previous quests. Duplicate entries are all kept.
                if (listQuestDatas is not null)
                {
                    this.ListLifeQuest.Clear();
                    foreach (Dictionary<string, object> i in listQuestDatas)
                    {
                        LifeQuestItemData lifeQuest = new LifeQuestItemData(i);
                        this.ListLifeQuest.Add(lifeQuest);
                    }
                }
                break;
            case "achivement":
                List<object> listAchievementDatas = Utils.Get<List<object>>(json, "items", true);
                // The same rule applies: the old achievements survive a payload with no "items"
                // array.
                if (listAchievementDatas is not null)
                {
                    ListAchievement.Clear();
                    foreach (Dictionary<string, object> i in listAchievementDatas)
                    {
                        AchievementItemData achievement = new AchievementItemData(i);
                        ListAchievement.Add(achievement);
                    }
                }
                break;
            case "avatar_info":
                List<object> avatarInfos = Utils.Get<List<object>>(json, "items", true);
                if (avatarInfos is not null)
                {
                    // The old Avatar entry is removed first, so the ContainsKey check below is
                    // false and the new list can be added. If the array is empty, Avatar stays
                    // absent.
                    this.Asset2d.Remove(EnumDynamicImageType.Avatar);
                    List<Asset2dData> list = new List<Asset2dData>();
                    foreach (Dictionary<string, object> i in avatarInfos)
                    {
                        Asset2dData asset = new Asset2dData(i);
                        asset.Type = EnumDynamicImageType.Avatar;
                        // Skips an asset the list already Contains, as decided by Asset2dData's
                        // equality. The border case has no such check.
                        if (!list.Contains(asset))
                            list.Add(asset);
                    }
                    if (!this.Asset2d.ContainsKey(EnumDynamicImageType.Avatar) && list.Count > 0)
                        this.Asset2d.Add(EnumDynamicImageType.Avatar, list);
                }
                break;
            case "avatar_boder_info":
                List<object> avatarBorderInfos = Utils.Get<List<object>>(json, "items", true);
                if (avatarBorderInfos is not null)
                {
                    // This mirrors the avatar case for the Border type, except that repeated
                    // assets are all kept.
                    this.Asset2d.Remove(EnumDynamicImageType.Border);
                    List<Asset2dData> list = new List<Asset2dData>();
                    foreach (Dictionary<string, object> i in avatarBorderInfos)
                    {
                        Asset2dData asset = new Asset2dData(i);
                        asset.Type = EnumDynamicImageType.Border;
                        list.Add(asset);
                    }
                    if (!this.Asset2d.ContainsKey(EnumDynamicImageType.Border) && list.Count > 0)
                        this.Asset2d.Add(EnumDynamicImageType.Border, list);
                }
                break;
            case "cash_shop":
                List<object> shopItems = Utils.Get<List<object>>(json, "items", true);
                if (shopItems is not null)
                {
                    // The old items are cleared only when "items" exists.
                    this.Shop.Clear();
                    foreach (Dictionary<string, object> i in shopItems)
                    {
                        ShopItemData shopItem = new ShopItemData(i);
                        this.Shop.Add(shopItem);
                    }
                }
                // The sort runs even when the array was missing, re-sorting the existing list.
                // List.Sort is not stable, so items with equal Order may change their relative
                // order.
                Shop.Sort((a, b) =>
                { return (a.Order.CompareTo(b.Order)); });
                break;
            case "fish_wiki":
                List<object> fishInfos = Utils.Get<List<object>>(json, "items", true);
                if (fishInfos is not null)
                {
                    this.FishWiki.Clear();
                    foreach (Dictionary<string, object> i in fishInfos)
                    {
                        FishWikiData fishInfo = new FishWikiData(i);
                        // Add throws on a repeated FishKind.
                        this.FishWiki.Add(fishInfo.FishKind, fishInfo);
                    }
                }
                // The table is reordered by Order for every "fish_wiki" load, including one whose
                // "items" array was missing.
                _fishWiki = FishWiki.Values.OrderBy(a => a.Order).ToDictionary(a => a.FishKind);


                // The same payload also carries the special-effect and fish-king arrays. Each
                // table is replaced only if its own array is present, so a payload without one of
                // them keeps the old data.
                List<object> specialFishEffects = Utils.Get<List<object>>(json, "fish_special_effect_info", true);
                if (specialFishEffects is not null)
                {
                    this.SpecialFishFx.Clear();
                    foreach (Dictionary<string, object> i in specialFishEffects)
                    {
                        SpecialFishEffectData fxInfo = new SpecialFishEffectData(i);
                        this.SpecialFishFx.Add(fxInfo.EffectId, fxInfo);
                    }
                }

                List<object> fishKingDatas = Utils.Get<List<object>>(json, "fish_king_info", true);
                if (fishKingDatas != null)
                {
                    this.FishKingData.Clear();
                    foreach (Dictionary<string, object> item in fishKingDatas)
                    {
                        FishKingData fishKing = new FishKingData(item);
                        this.FishKingData.Add(fishKing.FishKingId, fishKing);
                    }
                }

                break;
            case "level_vip_info":
                List<object> vipInfos = Utils.Get<List<object>>(json, "items", true);
                if (vipInfos is not null)
                {
                    this.VipInfo.Clear();
                    foreach (Dictionary<string, object> i in vipInfos)
                    {
                        VipItemData vipItem = new VipItemData(i);
                        // Add throws if two entries share a Level.
                        this.VipInfo.Add(vipItem.Level, vipItem);
                    }
                }
                break;
            case "gun_config":
                // The whole parsed object, not an "items" array, goes to GunConfigData.Parse.
                // Skins is replaced with whatever Parse returns.
                if (json is not null)
                {
                    this.Skins = new GunConfigData().Parse(json);
                }
                break;
            case "skill_config":
                // Skills come from "list_skill_item" rather than "items". Add throws on a repeated
                // ShopId.
                List<object> skillItems = Utils.Get<List<object>>(json, "list_skill_item", true);
                if (skillItems is not null)
                {
                    this.SkillInfos.Clear();
                    foreach (Dictionary<string, object> i in skillItems)
                    {
                        SkillItemData skill = new SkillItemData(i);
                        this.SkillInfos.Add(skill.ShopId, skill);
                    }
                }
                break;
            case "chat_config":
                List<object> chatInfos = Utils.Get<List<object>>(json, "items", true);
                if (chatInfos is not null)
                {
                    this.ChatInfos.Clear();
                    foreach (Dictionary<string, object> i in chatInfos)
                    {
                        ChatInfo chat = new ChatInfo(i);
                        this.ChatInfos.Add(chat);
                    }
                }
                break;
            case "challenge_config":
                List<object> challenges = Utils.Get<List<object>>(json, "items", true);
                if (challenges is not null)
                {
                    this.Challenges.Clear();
                    foreach (Dictionary<string, object> i in challenges)
                    {
                        ChallengeData challenge = new ChallengeData(i);
                        this.Challenges.Add(challenge);
                    }
                }
                break;
            case "tournament_config":
                List<object> tournaments = Utils.Get<List<object>>(json, "items", true);
                if (tournaments is not null)
                {
                    this.TournamentDatas.Clear();
                    foreach (Dictionary<string, object> i in tournaments)
                    {
                        TournamentData tournament = new TournamentData().Parse(i);
                        // Add throws if two tournaments share a Pos.
                        this.TournamentDatas.Add(tournament.Pos, tournament);
                    }
                    // The key is Pos, so ordering by Value.Pos is the same as ordering by key. For
                    // example, positions 3, 1 and 2 are reinserted as 1, 2, 3, and the setter
                    // swaps in the new dictionary.
                    TournamentDatas = TournamentDatas.OrderBy(x => x.Value.Pos).ToDictionary(t => t.Key, t => t.Value);
                }
                break;
            case "pk_config":
                List<object> pkDatas = Utils.Get<List<object>>(json, "items", true);
                if(pkDatas != null)
                {
                    PKData.Clear();
                    foreach (Dictionary<string,object> item in pkDatas)
                    {
                        BCPKData pk = new BCPKData().Parse(item);
                        // Add throws on a repeated ID.
                        PKData.Add(pk.ID, pk);
                    }
                }
                break;
            case "card_puzzle_config":
                List<object> cardPuzzleDatas = Utils.Get<List<object>>(json, "items", true);
                // An empty array is treated like a missing one and keeps the old puzzles, whereas
                // in other cases an empty array clears the table.
                if (cardPuzzleDatas != null && cardPuzzleDatas.Count > 0)
                {
                    CardPuzzleDictData.Clear();
                    foreach (Dictionary<string, object> item in cardPuzzleDatas)
                    {
                        CardPuzzleData cardPuzzleData = new CardPuzzleData().Parse(item);
                        CardPuzzleDictData.Add(cardPuzzleData.ShopId, cardPuzzleData);
                    }
                }
                break;
            default:
                // Unknown names keep the raw text rather than the parsed dictionary, so callers
                // parse it themselves.
                if (!RawDataConfig.ContainsKey(configName))
                {
                    RawDataConfig.Add(configName, data);
                }
                else
                {
                    RawDataConfig[configName] = data;
                }
                break;
        }
    }
    
    /// <summary>
    /// Returns a new list on every call. The list is empty if the id is unknown or maps to a null
    /// suite. Suite entries whose ShopId is not in the matching table, and item types without a
    /// case, are dropped silently. Example: entries of SkillItem shop 5 with quantity 3, Gold with
    /// quantity 1000, and Consumable shop 99 (not loaded) yield two items. One is a clone of skill
    /// 5 with Quantity 3, and the other is an ItemData for the gold.
    /// </summary>
    public List<ItemData> GetSuiteCommonRewards(int suiteCommonId)
    {
        List<ItemData> reward = new List<ItemData>();
        if (!this.SuiteCommonData.ContainsKey(suiteCommonId))
        {
            return reward;
        }
        SuiteCommonData suite = this.SuiteCommonData[suiteCommonId];
        if (suite is null)
            return reward;
        foreach (ItemBaseData i in suite.ListItem)
        {
            switch (i.ItemType) //mapping theo kiểu item và id item
            {
                // Entries typed None are treated as skill items and looked up in SkillInfos by
                // ShopId.
                case EnumItemType.None:
                case EnumItemType.SkillItem:
                    if (this.SkillInfos.ContainsKey(i.ShopId))
                    {
                        // The clone lets the Quantity change stay off the shared config entry that
                        // other callers read.
                        SkillItemData skillItem = this.SkillInfos[i.ShopId].DeepClone();
                        skillItem.Quantity = i.Quantity;
                        reward.Add(skillItem);
                    }
                    break;
                case EnumItemType.Consumable:
                    if (this.ListConsumable.ContainsKey(i.ShopId))
                    {
                        ConsumableItemData consumableItem = this.ListConsumable[i.ShopId].DeepClone();
                        consumableItem.Quantity = i.Quantity;
                        reward.Add(consumableItem);
                    }
                    break;
                case EnumItemType.ResourcesGold:
                case EnumItemType.ResourcesGem:
                case EnumItemType.ResourcesTicket:
                case EnumItemType.ResourcesMedal:
                case EnumItemType.ResourcesCharm:
                    // Resource entries need no table lookup and are wrapped directly in a new
                    // ItemData built from the suite entry.
                    reward.Add(new ItemData(i));
                    break;
                    
            }
        }
        return reward;
    }
    /// <summary>
    /// Works like GetSuiteCommonRewards but reads SuiteDropRateData and also copies the entry's
    /// BaseID onto each cloned skill or consumable. Resource entries are wrapped directly, as
    /// before.
    /// </summary>
    public List<ItemData> GetSuiteDropRateRewards(int suiteDropRateId)
    {
        List<ItemData> reward = new List<ItemData>();
        if (!this.SuiteDropRateData.ContainsKey(suiteDropRateId))
        {
            return reward;
        }
        SuiteDropRateData suite = this.SuiteDropRateData[suiteDropRateId];
        if (suite is null)
            return reward;
        foreach (ItemBaseData i in suite.ListItem)
        {
            switch (i.ItemType) //mapping theo kiểu item và id item
            {
                case EnumItemType.None:
                case EnumItemType.SkillItem:
                    if (this.SkillInfos.ContainsKey(i.ShopId))
                    {
                        SkillItemData skillItem = this.SkillInfos[i.ShopId].DeepClone();
                        // BaseID and Quantity come from the suite entry, overriding the values
                        // cloned from the config item.
                        skillItem.BaseID = i.BaseID;
                        skillItem.Quantity = i.Quantity;
                        reward.Add(skillItem);
                    }
                    break;
                case EnumItemType.Consumable:
                    if (this.ListConsumable.ContainsKey(i.ShopId))
                    {
                        ConsumableItemData consumableItem = this.ListConsumable[i.ShopId].DeepClone();
                        consumableItem.BaseID = i.BaseID;
                        consumableItem.Quantity = i.Quantity;
                        reward.Add(consumableItem);
                    }
                    break;
                case EnumItemType.ResourcesGold:
                case EnumItemType.ResourcesGem:
                case EnumItemType.ResourcesTicket:
                case EnumItemType.ResourcesMedal:
                case EnumItemType.ResourcesCharm:
                    reward.Add(new ItemData(i));
                    break;

            }
        }
        return reward;
    }
    /// <summary>
    /// The loop is a linear scan because SkillInfos is keyed by ShopId, not Id. It returns the
    /// shared instance (not a clone) for the first match in enumeration order, or null when no
    /// skill has that Id.
    /// </summary>
    public SkillItemData GetSkillBaseOnSkillID(int skillID)
    {
        foreach (SkillItemData skill in this.SkillInfos.Values)
        {
            if(skill.Id == skillID)
            {
                return skill;
            }
        }
        return null;
    }
    /// <summary>
    /// An unknown fish kind, including one asked for before "fish_wiki" is loaded, falls back to
    /// Normal.
    /// </summary>
    public EnumFishGroupType GetFishGroupType(int fishKind)
    {
        if (!this.FishWiki.ContainsKey(fishKind))
        {
            return EnumFishGroupType.Normal;
        }
        return this.FishWiki[fishKind].GroupType;
    }
    
    // Cash Shop
    public ShopItemData FindShopSkillItemBaseOnShopID(int shopid)
    {
        // Scans Shop in its Order-sorted sequence and returns the first entry whose ShopId matches
        // and whose Key equals the name of EnumShopItemType.skill_item. Entries with the same
        // ShopId but another Key are passed over, and null is returned if nothing matches.
        foreach (ShopItemData i in this.Shop)
        {
            if (i.ShopId == shopid)
            {
                if (i.Key == EnumShopItemType.skill_item.ToString())
                {
                    return i;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the shared config instance, not a clone, so changing the result changes the table
    /// for every later reader. Consumable, QuestItem and Card all resolve through ListConsumable.
    /// Any other item type, or a missing ShopId, yields null.
    /// </summary>
    public ItemData GetItemData(int shopID, EnumItemType itemType)
    {
        switch (itemType)
        {
            case EnumItemType.Consumable:
            case EnumItemType.QuestItem:
            case EnumItemType.Card:
                if (this.ListConsumable.ContainsKey(shopID))
                {
                    return this.ListConsumable[shopID];
                }
                return null;
            case EnumItemType.SkillItem:
                if (this.SkillInfos.ContainsKey(shopID))
                {
                    return this.SkillInfos[shopID];
                }
                return null;
                
            default:
                return null;
        }
    }
    /// <summary>
    /// A speed of 1 is the fallback when the fish kind is not in FishWiki.
    /// </summary>
    public float GetFishSpeed(int fishKind)
    {
        if (FishWiki.ContainsKey(fishKind))
        {
            return this.FishWiki[fishKind].Speed;
        }
        return 1;
    }
    /// <summary>
    /// isBattleScale selects BattleScale (the default) or WikiScale. A kind not in FishWiki gets 1
    /// either way.
    /// </summary>
    public float GetFishScale(int fishKind, bool isBattleScale = true)
    {
        if (FishWiki.ContainsKey(fishKind))
        {
            if (isBattleScale) return this.FishWiki[fishKind].BattleScale;
            return this.FishWiki[fishKind].WikiScale;
        }
        return 1;
    }
}
