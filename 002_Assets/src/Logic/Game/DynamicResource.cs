/*
 * Sets up one shared resource manager for map data. Init adds caller ids to the static preload
 * list, clears ParentFolder and starts the base Initialize chain on baseURL + "/map.unity3d". It
 * caps queue RAM at 4 MB and allows one loading thread, and keeps onComplete as the ready
 * callback. PreloadData needs the config already parsed: it sorts images into cache groups by RAM
 * cost, caps each group and then starts CheckPreload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.Resource2D;
using UnityEngine;

public class DynamicResource : GameResource2
{
    private static DynamicResource _api;

    private const int MAX_LOAD_RAM = 1;
    private const int RAM_CACHE_SMAL = 4;
    private const int RAM_CACHE_MEDIUM = 2;
    private const int RAM_CACHE_BIG = 2;

    /// <summary>
    /// Init appends to this list with AddRange, so calling Init twice repeats the ids.
    /// </summary>
    public static List<string> PreloadIds = new List<string>()
    {
        "world_map_data",
        "phu_ban_map_data",
    };

    public static DynamicResource Api
    {
        get
        {
            if (_api == null)
            {
                _api = new DynamicResource();
            }
            return _api;
        }
    }

    public static void Init(string baseURL, string[] preloadIds, Action onComplete)
    {
        if (preloadIds != null)
        {
            PreloadIds.AddRange(preloadIds);
        }
        string fileVersion = "map.unity3d";
        // Must be set before Initialize, because Initialize passes ParentFolder to the queue it
        // builds.
        Api.ParentFolder = string.Empty;

        // isSD is false, so the limit is 4 * 1024 * 1024 = 4194304 bytes.
        Api.Initialize(baseURL + "/" + fileVersion, fileVersion, baseURL, onComplete)
                   .SetRamLimit((isSD ? 1 : 4) * 1024 * 1024)
                   .SetThreadLimit(1);

        
    }

    protected override void OnConfigComplete(byte[] content, LoaderItem ldi)
    {
        base.OnConfigComplete(content, ldi);
        DebugX.Log("-----------> onConfigComplete");
    }
    public void LoadFirstSuccess()
    {
        PlayerPrefs.SetInt("first_load_dynamic", 1);
        PlayerPrefs.Save();
    }


    void PreloadData()
    {
        float mb_value = 0;

        if (isSD)
            mb_value = 0.25f;
        else
            mb_value = 1f;
        // With isSD false, MB is 1048576. Small then means a RamCost under 104857.6 and medium
        // under 524288, so a 300000-byte image goes to "medium".
        int MB = Mathf.RoundToInt(mb_value * 1024 * 1024); //1048576
        float smallCost = 0.1f * MB;
        float mediumCost = 0.5f * MB;

        List<string> preloadIds = new List<string>();

        // The predicate always returns false, so Find is used only to visit every config entry.
        Find(item =>
        {
            if (item.type == GRType.Image)
            {
                GRImage gri = (GRImage)item;
                int ramCost = gri.RamCost;
                if (ramCost < smallCost)
                    gri.group = "small";
                else if (ramCost < mediumCost)
                    gri.group = "medium";
                else
                    gri.group = "big";
            }

            return false;
        });

        // With the HD value of MB, the caps come to 4 MB, 2 MB and 2 MB.
        GetCacheGroup("small").ramCostLimit = RAM_CACHE_SMAL * MB;
        GetCacheGroup("medium").ramCostLimit = RAM_CACHE_MEDIUM * MB;
        GetCacheGroup("big").ramCostLimit = RAM_CACHE_BIG * MB;

        SetCachePreloadType(GRCacheType.Disk, GRPreloadType.Preload, preloadIds.ToArray());

        SetCachePreloadType(GRCacheType.RamCache, GRPreloadType.Preload, PreloadIds.ToArray());

        CheckPreload();
    }

    public void OnPreloadStatusDiskToRamCache()
    {
    }

    public static bool isSD
    {
        get
        {
            return false;
        }
    }

    public static bool isHD
    {
        get
        {
            return true;
        }
    }
}
