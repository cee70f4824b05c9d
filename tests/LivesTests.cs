/*
 * Tests the lives count kept in PlayerPrefs: its default and its 0 to 10 bounds, and refills of
 * one life per 60 seconds. They also cover the count or countdown shown on the lives text and
 * slider, the refill page with its video reward, and the contact mail. Most tests seed the count
 * and the next refill time through Store before Boot, then drive clicks and frames.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LivesTests : GameTest
{
    private const string LivesKey = "SculptureMasterLives";

    private static LivesSystem Lives => Singleton<LivesSystem>.Instance;

    /// <summary>Stores the lives, and the next refill that many seconds from now.</summary>
    private static void Store(int lives, long refillIn)
    {
        PlayerPrefs.SetInt(LivesKey, lives);
        // The refill time is absolute, on the NowTimeSeconds clock, so a negative refillIn puts it
        // in the past.
        GameData.SetNextLifeRefillTime(Lives.NowTimeSeconds() + refillIn);
    }

    private static void OpenRefillPage()
    {
        Do("click TapArea\npress GameArea");
        Run(0.1f);
        Assert.NotNull(Find("RefillLivesPage(Clone)"));
    }

    [Fact]
    public void LivesComeBackOneAMinuteAndShowTheCountdownAtNone()
    {
        // Being 130 s overdue means lives fell due 130, 70 and 10 s ago. Boot gives 3 lives, moves
        // the next refill 3 × 60 = 180 s on, and leaves 50 s to go.
        Store(0, -130);
        long refill = GameData.GetNextLifeRefillTime();
        Boot();
        Assert.Equal("3/10", TextOf("LivesText"));
        Assert.Equal(0.3f, Find("LivesSlider").GetComponent<Slider>().value, 3);
        Assert.InRange(Lives.GetNextRefillCountdown(), 49, 50);
        Assert.Equal(refill + 180, GameData.GetNextLifeRefillTime());

        Store(0, 45);
        Restart();
        // At 0 lives the text is an mm:ss countdown; allowing 44 lets a second pass between Store
        // and the read.
        Assert.Matches("^00:4[45]$", TextOf("LivesText"));
        Assert.Equal(0f, Find("LivesSlider").GetComponent<Slider>().value);
        // Adding one life prints exactly one "/10" count.
        Assert.Single(Regex.Matches(Output(() => GameData.ModLivesCount(1)), "/10"));
    }

    [Fact]
    public void RefillPageCountsDownReloadsWithTipsAndClosesOnALife()
    {
        Store(0, 60);
        Boot();
        OpenRefillPage();
        Assert.Matches("^(00:5[89]|01:00)$", TextOf("CountdownText"));
        Assert.Null(Find("CloseButton"));
        // The close button appears only after about two seconds, together with a tips object.
        Run(2);
        Assert.NotNull(Find("CloseButton"));
        Assert.NotNull(Find("NewTips(Clone)"));
        Do("click CloseButton");
        Run(0.1f);
        Assert.Null(Find("RefillLivesPage(Clone)"));

        Do("release GameArea");
        OpenRefillPage();
        // A refill that is now 1 s overdue gives a life on the next frames, and that closes the
        // page.
        GameData.SetNextLifeRefillTime(Lives.NowTimeSeconds() - 1);
        Run(0.1f);
        Assert.Null(Find("RefillLivesPage(Clone)"));
        Assert.Equal("1/10", TextOf("LivesText"));
    }

    [Fact]
    public void WatchingAVideoGivesThreeLives()
    {
        Store(0, 60);
        Boot();
        OpenRefillPage();
        Do("click WatchVideoButton");
        Run(0.1f);
        Assert.Null(Find("RefillLivesPage(Clone)"));
        Assert.Equal("3/10", TextOf("LivesText"));
        Assert.Equal(0.3f, Find("LivesSlider").GetComponent<Slider>().value, 3);
    }

    [Fact]
    public void ContactUsMailsTheDeviceAndVersions()
    {
        Boot();
        string mail = Output(() => Do("click ContactButton"));
        // For example, version 1.2 gives 12, padded to 1200.
        string conf = Application.version.Replace(".", "").PadRight(4, '0');
        Assert.Contains("Mail to feedback@studio.example", mail);
        Assert.Contains("用户ID:" + WJUtils.GetDeviceUID() + "\n", mail);
        Assert.Contains("版本号:" + Application.version + "(" + conf + ")", mail);
    }

    [Fact]
    public void StoredLivesDefaultToFiveAndStayWithinZeroToTen()
    {
        Assert.Equal(5, GameData.GetLivesCount());
        int told = -1;
        GameData.OnLivesUpdate += count => told = count;
        GameData.ModLivesCount(-1);
        Assert.Equal(4, GameData.GetLivesCount());
        // A stored 12 reads as 10, and taking 3 from that tells the listener 7.
        PlayerPrefs.SetInt(LivesKey, 12);
        Assert.Equal(10, GameData.GetLivesCount());
        GameData.ModLivesCount(-3);
        Assert.Equal(7, told);
        GameData.ModLivesCount(20);
        Assert.Equal(10, PlayerPrefs.GetInt(LivesKey));
        GameData.ModLivesCount(-30);
        Assert.Equal(0, PlayerPrefs.GetInt(LivesKey));
    }

    [Fact]
    public void FormatTimeShowsHoursFromAnHour()
    {
        Store(0, 45);
        Assert.Matches("^00:4[45]$", Lives.GetFormatTime());
        // With LifeRefillTime at 7200, a refill 3725 s away is 1 h 2 min 5 s, so it is shown with
        // hours.
        typeof(LivesSystem).GetField("LifeRefillTime").SetValue(Lives, 7200);
        Store(0, 3725);
        Assert.Matches("^01:02:0[45]$", Lives.GetFormatTime());
    }

    [Fact]
    public void NextLiveDateIsNowWhenFullElseOneRefillAway()
    {
        PlayerPrefs.SetInt(LivesKey, 10);
        // At 10 lives the date is now; at 4 it is one 60 s refill away.
        Assert.InRange(Lives.GetNextLiveDate() - DateTime.UtcNow, TimeSpan.FromSeconds(-1), TimeSpan.FromSeconds(1));
        PlayerPrefs.SetInt(LivesKey, 4);
        Assert.InRange(Lives.GetNextLiveDate() - DateTime.UtcNow, TimeSpan.FromSeconds(59), TimeSpan.FromSeconds(61));
    }
}
