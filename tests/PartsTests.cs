/*
 * Checks single game parts on their own objects, without booting the game. The tests cover the
 * template lookups, the Underline label, the two timed destroy components, the Singleton accessor,
 * SpringCollider's gizmos, CommonCube's sweep coroutine and GameData's saved level. Each test
 * builds what it needs, moves time with Run or Host.Frame, then checks names, counts, materials or
 * captured output.
 */
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void TemplatesMatchWholeSegments()
    {
        Assert.Equal(7, SoundTemplate.Dic().Count);
        Assert.Equal(7, SoundTemplate.Lis().Count);
        Assert.Equal(7, SoundTemplate.Lis("Common").Count);
        // Lis matches whole key segments only. "Comm" finds nothing even though it begins
        // "Common", while adding "knock" narrows the seven sound entries to one.
        Assert.Empty(SoundTemplate.Lis("Comm"));
        Assert.Single(SoundTemplate.Lis("Common", "knock"));
        // The knock entry's Name holds three clip names joined by colons.
        Assert.Equal("knock1:knock2:knock3", SoundTemplate.Tem("Common", "knock").Name);
        Assert.Null(SoundTemplate.Tem("Common", "nope"));
        Assert.Equal(6, StoreTemplate.Dic().Count);
        Assert.Single(StoreTemplate.Lis("Game"));
        Assert.Equal(0, StoreTemplate.Tem("NoAds").GetCoin);
        // A key that is not present gives null rather than an exception, and "Games" does not
        // match the "Game" entry.
        Assert.Null(StoreTemplate.Tem("Games"));
        Assert.Equal(13, StringsTemplate.Lis().Count);
        Assert.Equal("BEST {0}", StringsTemplate.Tem("@1011").text);
        Assert.Null(StringsTemplate.Tem("@1014"));
    }

    [Fact]
    public void UnderlineStretchesUnderscoresOverItsText()
    {
        GameObject label = new GameObject("Label");
        Text text = label.AddComponent<Text>();
        text.text = "Hello";
        text.fontSize = 20;
        label.AddComponent<Underline>();
        // One frame lets Underline build its child before the test looks at it.
        Host.Frame(false);
        RectTransform line = (RectTransform)label.transform.GetChild(0);
        Assert.Equal("Underline", line.name);
        // Five underscores, one for each letter of "Hello".
        Assert.Equal("_____", line.GetComponent<Text>().text);
        Run(0.1f);
        Assert.Equal(1, label.transform.childCount);
        Assert.Equal(0, line.childCount);
        Assert.Equal(Vector2.zero, line.anchorMin);
        Assert.Equal(Vector2.one, line.anchorMax);
        // A Button is expected on the label once Underline is added, and clicking it with a null
        // event prints something containing onClick.
        Assert.Contains("onClick", Output(() => label.GetComponent<Button>().OnPointerClick(null)));
    }

    [Fact]
    public void TimersDestroyTheirObjects()
    {
        GameObject plain = new GameObject("Plain");
        plain.AddComponent<DestroyByTime>();
        GameObject quick = new GameObject("Quick");
        // The asserts place the 0.5 s wait between 0.45 s and 0.55 s of run time.
        quick.AddComponent<DestroyByTime>().SetWaitTime(0.5f);
        GameObject confetti = Object.Instantiate(Resources.Load<GameObject>("Prefab/Particles/lahua/Confetti_02"));
        confetti.AddComponent<EffectDestroyByTime>().AutoDestroyEffect();
        GameObject still = new GameObject("Still");
        still.AddComponent<EffectDestroyByTime>().AutoDestroyEffect();
        Run(0.45f);
        Assert.True(quick);
        Run(0.1f);
        Assert.False(quick);
        // Plain is still alive at 1.95 s in total and gone by 2.05 s, which puts its default wait
        // at about 2 s.
        Run(1.4f);
        Assert.True(plain);
        Run(0.1f);
        Assert.False(plain);
        // Confetti is alive at 3.25 s and gone at 3.35 s.
        Run(1.2f);
        Assert.True(confetti);
        Run(0.1f);
        Assert.False(confetti);
        // An object with no particles is expected to survive AutoDestroyEffect even at 8.35 s.
        Run(5);
        Assert.True(still);
    }

    [Fact]
    public void SingletonFindsOrCreatesOneInstance()
    {
        // With no LivesSystem in the scene, Instance creates one on an object with this name.
        LivesSystem created = Singleton<LivesSystem>.Instance;
        Assert.Equal("(singleton) LivesSystem", created.name);
        Assert.Same(created, Singleton<LivesSystem>.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(LivesSystem)));
        Object.DestroyImmediate(created.gameObject);
        // Once the cached object is destroyed, the next access gives a fresh instance.
        Assert.NotSame(created, Singleton<LivesSystem>.Instance);

        Engine.Reset();
        LivesSystem placed = new GameObject("Lives").AddComponent<LivesSystem>();
        // After Engine.Reset, a LivesSystem placed by hand is returned instead of a new one being
        // created.
        Assert.Same(placed, Singleton<LivesSystem>.Instance);
    }

    [Fact]
    public void SpringColliderDrawsWhereItsTransformIs()
    {
        SpringCollider spring = new SpringCollider { transform = new GameObject("Joint").transform };
        spring.transform.localPosition = new Vector3(1, 2, 3);
        string drawn = Output(spring.DrawDebug);
        // Both the solid and the wire sphere are drawn green, with radius 0.5, at the transform's
        // position.
        Assert.Contains("Gizmos sphere (1.00, 2.00, 3.00) radius 0.5 RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
        Assert.Contains("Gizmos wire sphere (1.00, 2.00, 3.00) radius 0.5 RGBA(0.000, 1.000, 0.000, 1.000)", drawn);
        // A SpringCollider without a transform draws nothing.
        Assert.Equal("", Output(new SpringCollider().DrawDebug));
    }

    [Fact]
    public void SweepLightGoesUnderTheBlockAndSweeps()
    {
        CommonCube box = Object.Instantiate(Resources.Load<GameObject>("Ting/Prefab/Box001")).GetComponent<CommonCube>();
        MeshRenderer renderer = box.GetComponent<MeshRenderer>();
        Material own = Resources.Load<Material>("Ting/Materials/Background/Wood");
        Material sweep = Resources.Load<Material>("Materials/HCG54saoguang");
        renderer.material = own;
        box.StartCoroutine(box.ShowSaoGuang(0.5f));
        Run(0.45f);
        // The sweep material is not yet added at 0.45 s, just short of the 0.5 s argument.
        Assert.Single(renderer.materials);
        Run(0.1f);
        // At 0.55 s the sweep material sits in front of the block's own material.
        Assert.Equal(new[] { sweep, own }, renderer.materials);
        Run(0.1f);
        Assert.InRange(sweep.GetFloat("_wanchengdu"), -4.99f, 4.99f);
        Run(1.2f);
        // _wanchengdu stays strictly inside plus or minus 5 while sweeping and settles at exactly
        // 5 by 1.85 s.
        Assert.Equal(5f, sweep.GetFloat("_wanchengdu"));
    }

    [Fact]
    public void MaxPlayableLevelOnlyRises()
    {
        GameData.SetMaxPlayableLevel(5);
        GameData.SetMaxPlayableLevel(3);
        // Saving 3 after 5 leaves 5 stored; the 1 is only the default for an unset key.
        Assert.Equal(5, PlayerPrefs.GetInt(GameData.KEY_MAXPLAYABLELEVEL, 1));
    }
}
