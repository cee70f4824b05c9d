/*
 * Static table of display texts keyed by ids such as "@1007". Dic fills the shared dictionary with
 * thirteen entries on its first call. Tem and Lis call Dic themselves, so callers can use either
 * directly. Tem returns the entry for one exact id or null, and Lis collects entries whose key
 * starts with the given ':'-separated segments.
 */
using System.Text;
using System.Collections.Generic;

///<summary>StringsTemplate [strings]</summary>
///<remarks>Format: 代码生成</remarks>
public class StringsTemplate
{
    ///<summary>[_key][k][be:category_name]</summary>
    public string key;
    
    ///<summary>[_text][string]</summary>
    public string text;
    protected static Dictionary<string, StringsTemplate> msData = new Dictionary<string, StringsTemplate>();
    /// <summary>
    /// Set before the entries are added; a second fill would throw on the duplicate keys in
    /// Dictionary.Add.
    /// </summary>
    protected static bool msIsInit = false;

    public static List<StringsTemplate> Lis(params object[] keys)
    {
        Dic();
        string key = string.Empty;
        foreach (object k in keys )
        {
            key +=k.ToString()+ ":";
        }    
        List<StringsTemplate> listSto=new List<StringsTemplate>();
        foreach (KeyValuePair<string, StringsTemplate> temp in msData)
        {
            // Since stored keys hold no ':', only an exact id matches: Lis("@1005") gives the
            // SCORE entry, Lis("@100") gives nothing, and Lis() gives all thirteen.
            if ((temp.Key.ToString() + ":").StartsWith(key))
            {
                listSto.Add(temp.Value);
            }
        }
        return listSto;
    }
    public static Dictionary<string,StringsTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            StringsTemplate temp = new StringsTemplate();
            temp.key = "@1001";
            temp.text = "Info";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1002";
            temp.text = "Contact us";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1003";
            temp.text = "Follow us";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1004";
            temp.text = "Like us";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1005";
            temp.text = "SCORE";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1006";
            temp.text = "Best";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1007";
            temp.text = "Continue?";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1008";
            temp.text = "WATCH A SHORT VIDEO FOR A SECOND CHANCE?";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1009";
            temp.text = "OK";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1010";
            temp.text = "Touch to Skip";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1011";
            // Holds a {0} slot for string.Format-style formatting; the text itself is not
            // formatted here.
            temp.text = "BEST {0}";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1012";
            temp.text = "Buddy Flip";
            msData.Add(temp.key, temp);
            temp = new StringsTemplate();
            temp.key = "@1013";
            // Also holds a {0} slot, which the caller's formatting fills rather than this table.
            temp.text = "I just scored {0} points in #BuddyFlip! Can you beat my score?";
            msData.Add(temp.key, temp);
        }
        return msData;
    }
    public static StringsTemplate Tem(params object[] keys)
    {
        Dic();
        // Tem("@1009") returns the OK entry. keys[0] is read unconditionally, so calling with no
        // arguments throws IndexOutOfRangeException, and a null argument throws on ToString.
        StringBuilder key = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                key.Append(":").Append(keys[i].ToString());
            }
        }
        StringsTemplate ret;
        if (msData.TryGetValue(key.ToString(), out ret))
        {
            return ret;
        }
        // Unknown ids give null, so callers must check before reading text.
        return null;
    }
}
