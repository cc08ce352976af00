/*
 * Reads one chat entry, an int Id and a LocId string, from a dictionary; Parse can be rerun to
 * overwrite both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class ChatInfo
    {
        public int Id;
        public string LocId;

        public ChatInfo(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<int>(data, "Id", true);
            LocId = Utils.Get<string>(data, "LocId", true);
        }
    }
}
