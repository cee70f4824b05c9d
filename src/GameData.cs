/*
 * Keeps progress and lives in PlayerPrefs through static calls. Lives are clamped between 0 and
 * GameConst.MaxLifeCount on write and capped on read. Each change is saved and pushed to any
 * OnLivesUpdate subscriber. The next refill time is kept as a string, since PlayerPrefs has no
 * long type.
 */
using UnityEngine;
using System;

public class GameData
{
    private const string KEY_PREFIX = "SculptureMaster";

    public const string KEY_MAXPLAYABLELEVEL = "SculptureMasterMaxPlayableLevel";

    private const string LIVES = "SculptureMasterLives";
    private const string MAX_LIVES = "SculptureMasterMaxLives";
    private const string LIVES_TIME = "SculptureMasterLivesTime";
    private const string NEXTLIFEREFILLTIME = "SculptureMasterNextLifeRefillTime";
    public static Action<int> OnLivesUpdate;

    public static void SetMaxPlayableLevel(int level)
    {
        int maxLevel = PlayerPrefs.GetInt(KEY_MAXPLAYABLELEVEL, 1);
        // Only raises the stored value; a lower or equal level leaves it unchanged, and
        // PlayerPrefs.Save is not called here.
        if (level > maxLevel)
        {
            PlayerPrefs.SetInt(KEY_MAXPLAYABLELEVEL, level);
        }
    }

    public static int GetMaxPlayableLevel()
    {
        return 1001;
    }

    public static void ModLivesCount(int count)
    {
        // Starts from GetLivesCount, with its default of 5 and its cap. Example: stored 12 is read as
        // 10, then -3 gives 7.
        int Pcount = GetLivesCount();
        Pcount += count;

        if (Pcount < 0)
        {
            Pcount = 0;
        }

        if (Pcount > GameConst.MaxLifeCount)
        {
            Pcount = GameConst.MaxLifeCount;
        }

        PlayerPrefs.SetInt(LIVES, Pcount);
        PlayerPrefs.Save();

        // Listeners receive the clamped count, for example 0 after removing more lives than
        // remain.
        if (OnLivesUpdate != null)
        {
            OnLivesUpdate(Pcount);
        }
    }

    public static int GetLivesCount()
    {
        int Pcount = PlayerPrefs.GetInt(LIVES, 5);
        if (Pcount > GameConst.MaxLifeCount) Pcount = GameConst.MaxLifeCount;
        return Pcount;
    }

    public static long GetNextLifeRefillTime()
    {
        string timeLong = PlayerPrefs.GetString(NEXTLIFEREFILLTIME, string.Empty);
        if (timeLong == string.Empty)
        {
            return 0;
        }

        // Any other non-numeric text makes long.Parse throw a FormatException.
        return long.Parse(timeLong);
    }

    public static void SetNextLifeRefillTime(long timeLong)
    {
        PlayerPrefs.SetString(NEXTLIFEREFILLTIME, timeLong.ToString());

        PlayerPrefs.Save();
    }
}
