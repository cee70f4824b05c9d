/*
 * Static table of store entries keyed by a single word such as "NoAds". Each entry has an icon
 * name, an in-app purchase product id and a coin amount. Dic builds the shared dictionary once on
 * first use. Lis and Tem call it first, so no setup call is needed. Tem finds one exact key, and
 * Lis returns the entries whose ':'-separated key starts with the given segments.
 */
using System.Text;
using System.Collections.Generic;

///<summary>StoreTemplate [store]</summary>
///<remarks>Format: 代码生成</remarks>
public class StoreTemplate
{
    ///<summary>[_key][k][be:category_name]</summary>
    public string key;
    
    ///<summary>[_Icon][string]</summary>
    public string Icon;
    
    ///<summary>[_商品ID][string]</summary>
    public string IapId;
    
    ///<summary>[_可获得金币数][int]</summary>
    public int GetCoin;
    protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string, StoreTemplate>();
    /// <summary>
    /// Flipped before filling, so repeat Dic calls return the same six entries without re-adding
    /// them.
    /// </summary>
    protected static bool msIsInit = false;

    public static List<StoreTemplate> Lis(params object[] keys)
    {
        Dic();
        // With no arguments the prefix stays empty and all six entries are returned; Lis("Game")
        // builds "Game:" and matches only the key "Game", since each stored key gets ':' appended.
        string key = string.Empty;
        foreach (object k in keys )
        {
            key +=k.ToString()+ ":";
        }    
        List<StoreTemplate> listSto=new List<StoreTemplate>();
        foreach (KeyValuePair<string, StoreTemplate> temp in msData)
        {
            if ((temp.Key.ToString() + ":").StartsWith(key))
            {
                listSto.Add(temp.Value);
            }
        }
        return listSto;
    }
    public static Dictionary<string,StoreTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            StoreTemplate temp = new StoreTemplate();
            temp.key = "GetAll";
            temp.Icon = "Store_Get All";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_GETALL";
            temp.GetCoin = 500;
            msData.Add(temp.key, temp);
            temp = new StoreTemplate();
            temp.key = "Game";
            temp.Icon = "Store_Get All Games";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_GETGAMES";
            temp.GetCoin = 250;
            msData.Add(temp.key, temp);
            temp = new StoreTemplate();
            temp.key = "Item";
            temp.Icon = "Store_Get All Items";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_GETITEMS";
            temp.GetCoin = 150;
            msData.Add(temp.key, temp);
            temp = new StoreTemplate();
            temp.key = "NoAds";
            temp.Icon = "Store_ads";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_REMOVEADS";
            temp.GetCoin = 0;
            msData.Add(temp.key, temp);
            temp = new StoreTemplate();
            temp.key = "Dress";
            temp.Icon = "Store_Get All Decorates";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_GETCOSTUMES";
            temp.GetCoin = 150;
            msData.Add(temp.key, temp);
            temp = new StoreTemplate();
            temp.key = "Pony";
            temp.Icon = "Store_Get All Pony";
            temp.IapId = "YOUR_IAP_PRODUCT_ID_GETPONY";
            temp.GetCoin = 250;
            msData.Add(temp.key, temp);
        }
        return msData;
    }
    public static StoreTemplate Tem(params object[] keys)
    {
        Dic();
        // Tem("Pony") looks up "Pony" directly. Several arguments are joined with ':', which no
        // key here contains, so they find nothing and return null. An empty argument array throws
        // on keys[0].
        StringBuilder key = new StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                key.Append(":").Append(keys[i].ToString());
            }
        }
        StoreTemplate ret;
        if (msData.TryGetValue(key.ToString(), out ret))
        {
            return ret;
        }
        return null;
    }
}
