using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One game of the more-games list: its package name and the name of its icon in
/// Resources/Sprite.
/// </summary>
public class SpreadUINode
{
    public string Packname;
    public string Sprite;
}

/// <summary>
/// The more-games list, read once from Resources/MoreGame.txt, lines "packname TAB icon".
/// </summary>
public class UIMoreGameConfig : SingletonNormal<UIMoreGameConfig>
{
    public List<SpreadUINode> SpreadUIList = new List<SpreadUINode>();

    public UIMoreGameConfig()
    {
        TextAsset asset = Resources.Load<TextAsset>("MoreGame");
        if (asset == null)
            return;
        foreach (string line in asset.text.Split('\n'))
        {
            string[] columns = line.TrimEnd('\r').Split('\t');
            if (columns.Length >= 2 && columns[0].Length > 0)
                SpreadUIList.Add(new SpreadUINode { Packname = columns[0], Sprite = columns[1] });
        }
    }
}
