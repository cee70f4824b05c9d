/*
 * Static table of sound entries keyed by category:name strings such as "Common:knock". Each entry
 * holds a file name, mutex sound ids, a delay, a loop flag and a volume. Dic fills the shared
 * dictionary on its first call and returns it. Lis and Tem call Dic themselves, so any of the
 * three can be called first. Tem looks up one exact key built from its arguments, while Lis
 * returns every entry whose key begins with the given segments.
 */
using System.Text;
using System.Collections.Generic;

///<summary>Sound [sound]</summary>
///<remarks>Format: 代码生成</remarks>
public class SoundTemplate
{
    ///<summary>[_key][k][be:category_name]</summary>
    public string key;
    
    ///<summary>[_互斥音效][string][p:f2]</summary>
    public string MutexSoundID;
    
    ///<summary>[_互斥并停止音效][string][p:f2]</summary>
    public string MutexAndStopSoundID;
    
    ///<summary>[_文件名][string][le:15]</summary>
    public string Name;
    
    ///<summary>[_延时][float][v:0,999]</summary>
    public float Delay;
    
    ///<summary>[_是否循环][bool][toggle]</summary>
    public bool IsLoop;
    
    ///<summary>[_音量][float][p:V3][v:0,1]</summary>
    public float Volume;
    /// <summary>
    /// Shared by all callers; entries are added once and never removed.
    /// </summary>
    protected static Dictionary<string, SoundTemplate> msData = new Dictionary<string, SoundTemplate>();
    /// <summary>
    /// Set before the entries are added, so later Dic calls skip filling; a second fill would throw
    /// on duplicate keys in Dictionary.Add.
    /// </summary>
    protected static bool msIsInit = false;

    public static List<SoundTemplate> Lis(params object[] keys)
    {
        Dic();
        string key = string.Empty;
        // Each argument is followed by ':', so ("Common") gives the prefix "Common:"; with no
        // arguments the prefix is empty and every entry matches.
        foreach (object k in keys )
        {
            key +=k.ToString()+ ":";
        }    
        List<SoundTemplate> listSto=new List<SoundTemplate>();
        foreach (KeyValuePair<string, SoundTemplate> temp in msData)
        {
            // Appending ':' to the stored key makes matching whole-segment: "Common:" matches
            // "Common:bg:" but "Com:" does not, and ("Common","bg") matches exactly "Common:bg".
            if ((temp.Key.ToString() + ":").StartsWith(key))
            {
                listSto.Add(temp.Value);
            }
        }
        return listSto;
    }
    public static Dictionary<string,SoundTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            SoundTemplate temp = new SoundTemplate();
            temp.key = "Common:button";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "button";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:bg";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "bg";
            temp.Delay = 0;
            temp.IsLoop = true;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:knock";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            // This entry's Name lists three file names separated by ':' instead of one.
            temp.Name = "knock1:knock2:knock3";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:shine";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "shine";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:change";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "change";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:win";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "win";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
            temp = new SoundTemplate();
            temp.key = "Common:fail";
            temp.MutexSoundID = string.Empty;
            temp.MutexAndStopSoundID = string.Empty;
            temp.Name = "fail";
            temp.Delay = 0;
            temp.IsLoop = false;
            temp.Volume = 1;
            msData.Add(temp.key, temp);
        }
        return msData;
    }
    public static SoundTemplate Tem(params object[] keys)
    {
        Dic();
        // Keys are joined with ':' in order, so ("Common", "knock") gives "Common:knock"; an empty
        // argument array makes keys[0] throw IndexOutOfRangeException.
        StringBuilder key = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                key.Append(":").Append(keys[i].ToString());
            }
        }
        SoundTemplate ret;
        if (msData.TryGetValue(key.ToString(), out ret))
        {
            return ret;
        }
        // An unknown key returns null rather than throwing.
        return null;
    }
}
