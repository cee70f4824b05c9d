/*
 * Tracks the player's lives against the GameConst cap and refills them from a stored next-refill
 * timestamp in GameData. Init runs once from Awake, subscribes to GameData.OnLivesUpdate and
 * caches the count. Each frame Update calls GetNextRefillCountdown, which credits refills whose
 * time has passed, stores the new timestamp and count through GameData, and returns the seconds
 * until the next refill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LivesSystem : Singleton<LivesSystem>
{
    public DateTime baseDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Seconds per life; 60 means one life a minute.
    /// </summary>
    public readonly int LifeRefillTime = 60;

    public int MaxLives { get { return GameConst.MaxLifeCount; } }
    public int Lives { get { return _lives; } }

    private bool isInitialized;
    private long time;
    private int hours;
    private long nextRefillCountdown;
    private int _lives;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (isInitialized)
            return;
        isInitialized = true;
        GameData.OnLivesUpdate += OnLivesUpdate;
        _lives = GameData.GetLivesCount();
    }

    private void OnLivesUpdate(int lives)
    {
        _lives = GameData.GetLivesCount();
    }

    void Update()
    {
        if (!isInitialized)
            return;
        nextRefillCountdown = GetNextRefillCountdown();

    }

    public long NowTimeSeconds()
    {
        // Whole seconds from baseDate to DateTime.Now, on the same scale as GameData's refill
        // time.
        return (long)DateTime.Now.Subtract(baseDate).TotalSeconds;
    }

    public long GetNextRefillCountdown()
    {
        if (_lives < Singleton<LivesSystem>.Instance.MaxLives)
        {
            var time = GameData.GetNextLifeRefillTime() - this.NowTimeSeconds();
            var nextTime = GameData.GetNextLifeRefillTime();
            var liveCount = GameData.GetLivesCount();
            int updateLiveCount = 0;
            // Catches up on missed refills. With the refill time 100 s past, time goes -100, -40,
            // 20, adding two lives and moving the stored time forward by 120 s, and it stops early
            // at the cap.
            while (time <= 0 && liveCount < GameConst.MaxLifeCount)
            {
                liveCount++;
                updateLiveCount++;
                time = time + Singleton<LivesSystem>.Instance.LifeRefillTime;
                nextTime = nextTime + Singleton<LivesSystem>.Instance.LifeRefillTime;
            }

            if(updateLiveCount!=0)
            {
                Debug.Log("一共恢复了 " + updateLiveCount + " 点能量");
                GameData.SetNextLifeRefillTime(nextTime);
                GameData.ModLivesCount(updateLiveCount);
            }

            // The countdown is capped at one refill period; at full lives the method returns 0.
            if (time > Singleton<LivesSystem>.Instance.LifeRefillTime)
            {
                time = Singleton<LivesSystem>.Instance.LifeRefillTime;
            }
            return time;
        }

        return 0;
    }

    /// <summary>
    /// 获取数据显示格式(mm:ss)
    /// </summary>
    /// <returns></returns>
    public string GetFormatTime()
    {
        time = GetNextRefillCountdown();
        // A countdown of 3725 gives 01:02:05, and 125 gives 02:05.
        hours = Mathf.FloorToInt(time / 3600);
        if (hours >= 1)
            return hours.ToString("00") + ":" + ((time - hours*3600) / 60).ToString("00") + ":" + (time % 60).ToString("00");
        else
            return (time / 60).ToString("00") + ":" + (time % 60).ToString("00");
    }

    public DateTime GetNextLiveDate()
    {
        // Returns now when full, otherwise now plus one full refill period, not the stored refill
        // time.
        if (GameData.GetLivesCount() == MaxLives)
        {
            return DateTime.UtcNow;
        }
        else
        {
            long time = Singleton<LivesSystem>.Instance.LifeRefillTime;
            int hours = Mathf.FloorToInt(time / 3600);
            int min = (int)(time - hours * 3600) / 60;
            int seconds = (int)time % 60;
            TimeSpan vaildTimeRange = new TimeSpan(hours, min, seconds);
            return DateTime.UtcNow + vaildTimeRange;
        }
    }
}
