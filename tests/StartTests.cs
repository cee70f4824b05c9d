/*
 * Checks the state a fresh Boot leaves before any input: labels, panels, lives, the tap animation,
 * box order, the vase, stand, carver start and moving roadblocks. A second test writes a level
 * without Box0_1 lines and checks that it still builds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsLevelOneReady()
    {
        Boot();
        Run(2);
        Assert.Equal("关卡 1", TextOf("LevelText"));
        Assert.NotNull(Find("FirstPanel"));
        Assert.Null(Find("GamePanel"));
        Assert.Equal("10/10", TextOf("LivesText"));
        Assert.Equal(1f, Find("LivesSlider").GetComponent<Slider>().value);
        Vector3 tapScale = Find("TapIcon").transform.localScale;
        Run(0.3f);
        Assert.NotEqual(tapScale, Find("TapIcon").transform.localScale);

        Transform boxes = GameControler.instance.tranBoxContent;
        string[] names = Enumerable.Range(0, boxes.childCount).Select(i => boxes.GetChild(i).name).ToArray();
        // The boxes come in creation order: area 1, then area 2, then two decoys named after
        // Box1_2.
        Assert.Equal(new[] { "Box1_1", "Box1_2", "Box1_3", "Box1_4", "Box2_1", "Box2_2", "Box2_3", "Box2_4", "Box1_2_decoy", "Box1_2_decoy" }, names);
        Assert.Equal(new Vector3(3, 0, 0), Find("Box2_1").transform.localPosition);
        Assert.NotNull(Find("Vase"));
        Assert.Null(Find("VaseGold"));
        // The second secret child starts inactive.
        Assert.False(GameControler.instance.tranSecretContent.GetChild(1).gameObject.activeSelf);
        Assert.NotNull(Find("Stand01"));
        Assert.Equal(new Vector3(-3, 4, 0), Carver());

        Transform roadblocks = GameControler.instance.tranRoadblockContent;
        Vector3 slider = roadblocks.GetChild(1).localPosition;
        float spinner = roadblocks.GetChild(0).localRotation.eulerAngles.z;
        Run(0.5f);
        Assert.NotEqual(slider, roadblocks.GetChild(1).localPosition);
        Assert.NotEqual(spinner, roadblocks.GetChild(0).localRotation.eulerAngles.z);
    }

    [Fact]
    public void LevelWithoutAreaZeroBuildsItsLastArea()
    {
        string levels = Path.Combine(AppContext.BaseDirectory, "Resources", "LevelData");
        // Level100 is Level1 minus every line containing Box0_1.
        File.WriteAllLines(Path.Combine(levels, "Level100.json"), File.ReadAllLines(Path.Combine(levels, "Level1.json")).Where(line => !line.Contains("Box0_1")));
        PlayerPrefs.SetInt("CurrentLevelID", 100);
        Boot();
        // The file is deleted after Boot so later tests never load it.
        File.Delete(Path.Combine(levels, "Level100.json"));
        // Without area 0, the level still builds Box2_1 of its last area.
        Assert.NotNull(Find("Box2_1"));
    }
}
