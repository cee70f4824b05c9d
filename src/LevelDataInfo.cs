/*
 * Plain data describing one level: its id, effect and background names, two secret objects, a
 * stand model, its roadblocks and every carvable box. Transforms are held as strings rather than
 * vectors. The nested lists start empty, so a level with no roadblocks or boxes gives empty lists,
 * not null.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDataInfo
{
    public int levelID;
    public string boxDestroyEffect;
    public string mainBgName;
    public string secretFolderName;

    [SerializeField]
    public SecretInfo secretInfo01 = new SecretInfo();
    [SerializeField]
    public SecretInfo secretInfo02 = new SecretInfo();
    [SerializeField]
    public StandModelInfo standModelInfo=new StandModelInfo();

    [SerializeField]
    public List<Roadblock> allRoadblockList = new List<Roadblock>();

    [SerializeField]
    public List<CarverBoxInfo> allBoxInfoList = new List<CarverBoxInfo>();

}

[System.Serializable]
public class CarverBoxInfo
{
    public int areaIndex;
    public int carverIndex;
    public string boxName;
    public string position;
    public int carverDir;
    public bool isCanCarver;
    public string materialName;
    public bool isInvalidateArea;
}

[System.Serializable]
public class Roadblock
{
    public string blockName;
    public int blockType = 0;   //move block type :  0--uplift  1--forward
    public string position;
    public string rotation;
    public string scale;
    public float speed = 0;
    public float waitTime=0;
    /// <summary>
    /// Stays null, not an empty array, when no target positions are given.
    /// </summary>
    public string[] movePosition = null;
    public float changePosDiff;    //between two position horizontal dist
}

[System.Serializable]
public class SecretInfo
{
    public string secretName;
    public string position;
    public string rotation;
    public string scale;
    public string materialName;
}

[System.Serializable]
public class StandModelInfo
{
    public string standModelName;
    public string position;
    public string rotation;
    public string scale;
    public string materialName;
}
