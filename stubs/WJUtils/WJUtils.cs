// Stand-in for the maker's device SDK (WJUtils): the device checks read Screen's aspect, the device id is made once
// and kept in PlayerPrefs, and the mail composer prints the mail it was given.
using System;
using UnityEngine;

public static class WJUtils
{
    private const string DeviceUidKey = "WJUtils.DeviceUID";

    private static float Aspect() => (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height);

    /// <summary>Tall notch phones, about 2.16:1.</summary>
    public static bool IsIphoneXSeries() => Aspect() > 2.1f;

    /// <summary>Tablets, 4:3.</summary>
    public static bool IsIPad() => Aspect() < 1.4f;

    public static string GetDeviceUID()
    {
        string uid = PlayerPrefs.GetString(DeviceUidKey);
        if (uid == string.Empty)
        {
            uid = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DeviceUidKey, uid);
            PlayerPrefs.Save();
        }
        return uid;
    }

    public static void SendEMail(string to, string subject, string body, string attachment)
    {
        Debug.Log("Mail to " + to + "\nSubject: " + subject + "\n" + body + (attachment == string.Empty ? "" : "\nAttachment: " + attachment));
    }
}
