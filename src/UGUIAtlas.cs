using UnityEngine;

public class UGUIAtlas
{
    public enum AtlasType
    {
        Game
    }

    /// <summary>
    /// The Sprite at Atlas/type/name.
    /// </summary>
    public static Sprite GetSprite(AtlasType type, string name)
    {
        return Resources.Load<Sprite>("Atlas/" + type + "/" + name);
    }
}
