/*
 * Plays whole sessions in the booted game. Input is scripted with Do lines (click, press, release,
 * wait) and time is moved with Run or RunUntil. The tests then check the carver position, which
 * boxes are carved, the roadblocks, lives and level progress. The helpers read roadblocks by child
 * index, compare floats within a tolerance and read a box's highlight alpha.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The index follows child order under tranRoadblockContent, so what 0, 1 and 2 refer to
    /// depends on the loaded level.
    /// </summary>
    private static Transform Roadblock(int index) => GameControler.instance.tranRoadblockContent.GetChild(index);
    /// <summary>
    /// Passes when actual lies in [expected - within, expected + within]; within defaults to 0.2.
    /// </summary>
    private static void Near(float expected, float actual, float within = 0.2f) => Assert.InRange(actual, expected - within, expected + within);
    /// <summary>
    /// The alpha of the highlight colour on the named box's CommonCube, used to tell whether its
    /// path is pulsing.
    /// </summary>
    private static float Alpha(string box) => Find(box).GetComponent<CommonCube>().hightLight.color.a;

    [Fact]
    public void TapStartsTheGameWithTips()
    {
        Boot();
        Do("click TapArea");
        Assert.NotNull(Find("GamePanel"));
        Assert.Null(Find("FirstPanel"));
        Run(1);
        Assert.True(Find("Hand").transform.localScale.x < 1);
    }

    [Fact]
    public void HoldingCarvesUntilReleased()
    {
        Boot();
        Do("click TapArea\npress GameArea");
        // Holding for 0.2 s plays knock and takes lives from 10 to 9. It also replaces Box1_1 with
        // BoxBoom debris and shows no NewTips.
        Assert.Contains("AudioSource plays knock", Output(() => Run(0.2f)));
        Assert.Equal("9/10", TextOf("LivesText"));
        Assert.Null(Find("NewTips(Clone)"));
        Assert.Null(Find("Box1_1"));
        Assert.NotNull(Find("BoxBoom(Clone)"));
        Do("release GameArea");
        Run(0.1f);
        // After release the carver stays where it stopped for the next second, and Box1_4 is left
        // standing.
        Vector3 stop = Carver();
        Run(1);
        Assert.Equal(stop, Carver());
        Assert.NotNull(Find("Box1_4"));
    }

    [Fact]
    public void LastPointWinsAndNextStartOpensNextLevel()
    {
        Boot();
        // The second press after the release carries the carver through to the last point, which
        // wins.
        Do("click TapArea\npress GameArea\nwait 1\nrelease GameArea\npress GameArea");
        RunUntil(() => GameControler.instance.isGameOver);
        // At the moment of winning, level 2 is already saved and the roadblocks are cleared.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelID"));
        Assert.Equal(0, GameControler.instance.tranRoadblockContent.childCount);
        Assert.NotNull(Find("Box2_3"));
        // Within 1.5 s the vase turns gold and confetti appears, but the win panel shows only
        // after 2 s more.
        Run(1.5f);
        Assert.Null(Find("Vase"));
        Assert.NotNull(Find("VaseGold"));
        Assert.NotNull(Find("Confetti_02(Clone)"));
        Assert.Null(Find("GameOverWin(Clone)"));
        Run(2);
        Assert.NotNull(Find("GameOverWin(Clone)"));

        Restart();
        Assert.Equal("关卡 2", TextOf("LevelText"));
    }

    [Fact]
    public void RoadblockHitSendsCarverBackAndRetryReloads()
    {
        Boot();
        // Pressing after a 2.5 s wait times the carver into a roadblock; within 0.4 s the game is
        // over and the carver is back at (-1, 4, -1).
        Do("click TapArea\nwait 2.5\npress GameArea");
        Run(0.4f);
        Assert.True(GameControler.instance.isGameOver);
        Assert.Equal(new Vector3(-1, 4, -1), Carver());
        Quaternion spinner = Roadblock(0).localRotation;
        Assert.Null(Find("GameOverFail(Clone)"));
        Run(0.5f);
        // Roadblocks stop after the hit, so the spinner's rotation is unchanged half a second
        // later.
        Assert.Equal(spinner, Roadblock(0).localRotation);
        Do("click RetryButton");
        Run(0.1f);
        Assert.Null(Find("GameOverFail(Clone)"));
        Assert.Null(Find("NewTips(Clone)"));
        // Retry restores Box1_1 and returns the carver to its start point.
        Assert.NotNull(Find("Box1_1"));
        Assert.Equal(new Vector3(-3, 4, 0), Carver());
        Do("press GameArea");
        Run(0.1f);
        Assert.Null(Find("Box1_1"));
        Assert.Equal("9/10", TextOf("LivesText"));
    }

    [Fact]
    public void HitOnTheSecondPointSendsCarverToTheFirst()
    {
        // Starts on level 2, where the early hit sends the carver to (-3, 4, 0).
        PlayerPrefs.SetInt("CurrentLevelID", 2);
        Boot();
        Do("click TapArea\nwait 0.4\npress GameArea");
        Run(0.3f);
        Assert.True(GameControler.instance.isGameOver);
        Assert.Equal(new Vector3(-3, 4, 0), Carver());
    }

    [Fact]
    public void EachRoadblockTypeMovesWithItsWaits()
    {
        // Tweens start ticking in the third frame; Boot leaves them 4 frames in.
        Boot();
        // This brings tween time to 1 s, so the spinner has turned 30 of its 180 degrees.
        Run(1 - 4 / 60f);
        Near(0f, Roadblock(1).localPosition.x);      // left to right: -4 to 4 in 2 s
        Near(30f, Roadblock(0).localRotation.eulerAngles.z, 1);      // spinning: 180° in 6 s
        // At 2.25 s the slider has reached 4 at 2 s and is holding through its wait.
        Run(1.25f);
        Near(4f, Roadblock(1).localPosition.x);      // its wait of 0.5 s
        // At 3.5 s it is halfway back, since the return runs from 2.5 s to 4.5 s.
        Run(1.25f);
        Near(0f, Roadblock(1).localPosition.x);     // back after the wait

        PlayerPrefs.SetInt("CurrentLevelID", 2);
        Restart();
        // The same four-frame offset is taken off again after Restart.
        Run(2 - 4 / 60f);
        // At 2 s a quarter of the 8 s path, 9 units, has been covered.
        Near(4f, Roadblock(1).localPosition.x);     // along its path, 36 long in 8 s
        Near(6f, Roadblock(1).localPosition.y);
        // The swing reaches +30 at 1.5 s and holds there through the wait until 2 s.
        Near(30f, Roadblock(2).localRotation.eulerAngles.z, 1);     // swinging -30° to +30° in 1.5 s, then a 0.5 s wait
        Run(1.5f);
        // At 3.5 s the blocker has been at -2 since 3 s and waits until 4 s, while the swing has
        // returned to -30, shown as 330.
        Near(-2f, Roadblock(0).localPosition.y);     // up and down: 6 to -2 in 3 s, then a 1 s wait
        Near(330f, Roadblock(2).localRotation.eulerAngles.z, 1);
        Run(1.25f);
        // At 4.75 s the blocker is a quarter of the way back up: -2 + 8 × 0.25 = 0.
        Near(0f, Roadblock(0).localPosition.y);
    }

    [Fact]
    public void BackAndRestartReloadTheLevel()
    {
        Boot();
        // RestartButton during play brings Box1_1 back and puts the carver at its start.
        Do("click TapArea\npress GameArea\nwait 0.2\nrelease GameArea\nclick RestartButton");
        Run(0.1f);
        Assert.NotNull(Find("Box1_1"));
        Assert.Equal(new Vector3(-3, 4, 0), Carver());
        Do("click TapArea\nclick BackButton");
        Run(0.1f);
        Assert.Null(Find("NewTips(Clone)"));
        Assert.NotNull(Find("FirstPanel"));
        Assert.Null(Find("GamePanel"));
        // Lives still read 9/10 from the earlier carve after going back to FirstPanel.
        Assert.Equal("9/10", TextOf("LivesText"));
    }

    [Fact]
    public void AreaPointsAreCarvedInCarverIndexOrder()
    {
        Boot();
        Do("click TapArea\npress GameArea");
        List<float> xs = new List<float>();
        // Frame by frame, this records each new carver x. Values at -4 or below are dropped, and
        // the first four distinct values are the area points in index order.
        for (int i = 0; i < 30; i++)
        {
            Host.Frame(false);
            if (xs.Count == 0 || xs.Last() != Carver().x)
                xs.Add(Carver().x);
        }
        Assert.Equal(new[] { -3f, -1, 1, 3 }, xs.Where(x => x > -4).Take(4));
    }

    [Fact]
    public void DecoysBreakOnlyWithTheBoxOfTheirKey()
    {
        Boot();
        Do("click TapArea\npress GameArea");
        Run(0.05f);
        Do("release GameArea");
        // A 0.05 s press breaks only Box1_1; Box1_2 and its decoy survive the release.
        Run(0.3f);
        Assert.Null(Find("Box1_1"));
        Assert.NotNull(Find("Box1_2"));
        Assert.NotNull(Find("Box1_2_decoy"));
        Do("press GameArea");
        Run(0.05f);
        // The next press breaks Box1_2 and its decoy together.
        Assert.Null(Find("Box1_2"));
        Assert.Null(Find("Box1_2_decoy"));
    }

    [Fact]
    public void NextAreaWaitsForANewPressAndPulsesItsPath()
    {
        Boot();
        // Before play, Box1_2's highlight is turned 180 degrees about z.
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 180)), Find("Box1_2").GetComponent<CommonCube>().hightLight.transform.localRotation);
        Do("click TapArea\npress GameArea");
        // (3, 0, -1) is where the carver waits at the end of the first area.
        RunUntil(() => Carver() == new Vector3(3, 0, -1));
        Run(0.25f);
        // Box2_2's highlight pulses while Box2_4's stays at alpha 0.
        Assert.True(Alpha("Box2_2") > 0);
        Assert.Equal(0f, Alpha("Box2_4"));
        Assert.Equal(Quaternion.Euler(Vector3.zero), Find("Box2_2").GetComponent<CommonCube>().hightLight.transform.localRotation);
        Run(1);
        // Holding on through another second does not carve Box2_1; only a release followed by a
        // new press does.
        Assert.NotNull(Find("Box2_1"));
        Do("release GameArea\npress GameArea");
        Run(0.1f);
        Assert.Null(Find("Box2_1"));
    }

    [Fact]
    public void LevelNumberWrapsPastTheLast()
    {
        Boot();
        ClientApp.instance.CurrentLevelID = ClientApp.MAX_LEVEL;
        Assert.Equal(ClientApp.MAX_LEVEL, ClientApp.instance.CurrentLevelID);
        ClientApp.instance.CurrentLevelID = ClientApp.MAX_LEVEL + 1;
        // One past MAX_LEVEL saves level 1 instead.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevelID"));
    }
}
