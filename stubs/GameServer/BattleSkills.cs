// Stand-in for the game's battle server: skills. An effect skill (an entry of skill_config.json with a Duration: slow, ice, speed) costs one
// card of its shop id, and the fish its user's bullets hit meanwhile carry its effect for everyone; a gun skill costs one skill item of its
// shop id (else a full energy bar) and lets its user take the fish it reaches (the client names them), each paid its multiplier times the
// user's last bullet.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class BattleSeat
    {
        public SpecialCatch SkillShot;
    }

    public partial class BattleZone
    {
        IEnumerable<JObject> Skills()
        {
            return state.Catalogue.Read("skill_config")["list_skill_item"].Cast<JObject>();
        }

        /// <summary>The shop ids of the effect skills' cards.</summary>
        List<int> Cards()
        {
            return Skills().Where(x => (double?)x["Duration"] > 0).Select(x => (int)x["shop_id"]).ToList();
        }

        /// <summary>LOGIN_BATTLE's "quantity": the items of the gun's skill the player holds, as USER_FIRE_SKILL tells what is left.</summary>
        internal long GunSkillItems(BattleSeat seat)
        {
            long items;
            var skill = Skills().First(x => (int)x["Id"] == (int)state.Lobby.Equipment(1, seat.GunId)["SkillID"]);
            state.Lobby.Lobby(seat.Account).Skills.TryGetValue((int)skill["shop_id"], out items);
            return items;
        }

        /// <summary>USER_FIRE_SKILL: the skill is paid for and shown to the others, with what is left of its cards or items.</summary>
        internal Dictionary<string, object> FireSkill(BattleSeat seat, Dictionary<string, object> data)
        {
            var skill = Skills().FirstOrDefault(x => (int)x["Id"] == Int(data, "SkillID"));
            if (skill == null) throw new ServerError(21, "ID_GUI_SKILL_NOT_FOUND");
            var a = seat.Account;
            int shopId = (int)skill["shop_id"];
            long left;
            if ((double?)skill["Duration"] > 0)
            {
                int card = state.Lobby.ConsumableId(shopId), owned;
                a.Player.Consumables.TryGetValue(card, out owned);
                if (owned == 0) throw new ServerError(22, "ID_GUI_SKILL_NO_CARD");
                state.Lobby.Take(a, card, 1);
                left = owned - 1;
            }
            else
            {
                var items = state.Lobby.Lobby(a).Skills;
                items.TryGetValue(shopId, out left);
                if (left > 0) items[shopId] = --left;
                else if (seat.Energy >= 100) seat.Energy = 0;
                else throw new ServerError(22, "ID_GUI_SKILL_NO_CARD");
                seat.SkillShot = new SpecialCatch { Value = seat.Bullets.Count > 0 ? seat.Bullets.Last() : guns[seat.GunId][0], Until = GameState.NowMs() + 10000 };
            }
            var answer = new Dictionary<string, object>
            {
                { "StationID", seat.Station }, { "SkillID", (int)skill["Id"] }, { "GunID", seat.GunId }, { "quantity", left }, { "energy", seat.Energy },
                { "Angle", data.ContainsKey("Angle") ? data["Angle"] : 0 }, { "PosX", data.ContainsKey("PosX") ? data["PosX"] : 0 }, { "PosY", data.ContainsKey("PosY") ? data["PosY"] : 0 },
            };
            seat.Table.Push("USER_FIRE_SKILL", answer, seat);
            return answer;
        }

        /// <summary>USE_SKILL_CATCH_FISH: the fish the player's last gun skill reaches ("ListFish"), once.</summary>
        internal Dictionary<string, object> SkillCatch(BattleSeat seat, Dictionary<string, object> data)
        {
            var shot = seat.SkillShot;
            if (shot == null || shot.Until < GameState.NowMs()) return null;
            seat.SkillShot = null;
            return Paid(seat, CatchNamed(seat, data.ContainsKey("ListFish") ? data["ListFish"] : null, shot.Value), "USE_SKILL_CATCH_FISH");
        }

        /// <summary>A fish hit and not caught while the shooter's effect skills run: it carries their effects (effect_on_fish) for everyone.</summary>
        static void Hit(BattleFish fish, Dictionary<string, object> data, List<object> caught)
        {
            var effects = data.ContainsKey("skill_effect_list") ? data["skill_effect_list"] as List<object> : null;
            if (effects != null && effects.Count > 0)
                caught.Add(new Dictionary<string, object> { { "FishID", 0 }, { "effect_on_fish", new Dictionary<string, object> { { "fish_effect_id", fish.Id }, { "skill_effect_list", effects } } } });
        }
    }
}
