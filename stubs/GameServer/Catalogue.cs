// Stand-in for the game's servers: the catalogue (guns, wings, avatars, consumables, events) read from the game's own config JSON.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Catalogue
    {
        public readonly string Folder;
        public int DefaultGun;
        public int DefaultGunGroup;
        public string DefaultAvatar = "";
        public int DefaultAvatarBorder;
        /// <summary>Consumable items by Id: the entries of consumable_item.json.</summary>
        public readonly Dictionary<int, JObject> Consumables = new Dictionary<int, JObject>();
        /// <summary>Events (type, event_id) that have a config file event_{type}_{event_id}.json, except event_0_1: the client's own tutorial event (BCGameController.ShowEvents adds it itself).</summary>
        public readonly List<KeyValuePair<int, int>> Events = new List<KeyValuePair<int, int>>();
        readonly ConcurrentDictionary<string, JObject> files = new ConcurrentDictionary<string, JObject>();

        public Catalogue(string folder = null)
        {
            Folder = folder ?? Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "Global");
            var guns = Read("gun_config");
            if (guns != null && guns["Guns"] is JArray gunList && gunList.Count > 0)
            {
                // the default gun: the cheapest, then the lowest id
                JToken best = null;
                foreach (var gun in gunList)
                {
                    if (best == null || (long)gun["Cost"] < (long)best["Cost"] || ((long)gun["Cost"] == (long)best["Cost"] && (int)gun["ID"] < (int)best["ID"])) best = gun;
                }
                DefaultGun = (int)best["ID"];
                DefaultGunGroup = (int)best["GroupID"];
            }
            var avatars = Read("avatar_info");
            if (avatars != null && avatars["items"] is JArray avatarList && avatarList.Count > 0) DefaultAvatar = (string)avatarList[0]["Id"];
            var borders = Read("avatar_boder_info");
            if (borders != null && borders["items"] is JArray borderList && borderList.Count > 0) DefaultAvatarBorder = (int)borderList[0]["Id"];
            var consumables = Read("consumable_item");
            if (consumables != null && consumables["items"] is JArray items)
            {
                foreach (JObject item in items) Consumables[(int)item["Id"]] = item;
            }
            if (Directory.Exists(Folder))
            {
                var names = new List<string>(Directory.GetFiles(Folder, "event_*_*.json"));
                names.Sort(StringComparer.Ordinal);
                foreach (var file in names)
                {
                    var m = Regex.Match(Path.GetFileNameWithoutExtension(file), @"^event_(\d+)_(\d+)$");
                    if (m.Success && Path.GetFileNameWithoutExtension(file) != "event_0_1") Events.Add(new KeyValuePair<int, int>(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
                }
            }
        }

        /// <summary>A config file of the folder ("../name": of the folder above), parsed once; null when there is none.</summary>
        public JObject Read(string name)
        {
            var path = Path.Combine(Folder, name + ".json");
            return files.GetOrAdd(name, _ => File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null);
        }
    }
}
