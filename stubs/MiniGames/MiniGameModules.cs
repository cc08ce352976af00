// Stand-in for the hot-loaded minigame modules (another product, not to be had): each fills the popup it is given
// from the data it is handed and closes it through BCNonStaticHelper.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class MiniGameModule
{
    GameObject popup;

    protected void Open(GameObject go)
    {
        popup = go;
        go.transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    protected void Show(string child, object value)
    {
        var text = popup.transform.Find(child)?.GetComponent<Text>();
        if (text != null) text.text = value.ToString();
    }

    void Close()
    {
        var helper = BCNonStaticHelper.Inst;
        helper.RegisterLeanTween(LeanTween.scale(popup, Vector3.zero, 0.2f), null, () => helper.DestroyObject(popup));
    }
}

/// <summary>The minigame the lobby's MiniGame button loads (its type is named after BCConfig.MGName).</summary>
public class minigame : MiniGameModule
{
    public void Init(GameObject go, string name)
    {
        Open(go);
        Show("Title", name);
    }
}

/// <summary>The treasure wheel: shows what the server's GET_MINI_GAME_INFO answered, each value in the child of its key.</summary>
public class mgtreasurewheel : MiniGameModule
{
    public void Init(GameObject go, Dictionary<string, object> info)
    {
        Open(go);
        foreach (var pair in info) Show(pair.Key, pair.Value);
    }
}
