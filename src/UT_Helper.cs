using System.Globalization;
using UnityEngine;

public class UT_Helper
{
    /// <summary>
    /// 读取关卡数据: the LevelDataInfo in the TextAsset at path, null when there is none.
    /// </summary>
    public static LevelDataInfo GetData(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
            return null;
        return JsonUtility.FromJson<LevelDataInfo>(textAsset.text);
    }

    /// <summary>
    /// "x,y,z" to a Vector3.
    /// </summary>
    public static Vector3 ParseStringToVector3(string value)
    {
        string[] parts = value.Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    public static void SetActive(GameObject go, bool isActive)
    {
        go.SetActive(isActive);
    }
}
