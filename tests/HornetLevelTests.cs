/*
 * Checks the hornetLevel scene end to end. xUnit builds the class afresh for each test, and the
 * constructor reloads the scene and runs one frame, so every active behaviour has had its Start
 * before any input. Tests then drive the scene through HornetLevel.Command, through Host.Run and
 * Host.Frame, or by setting scr_gameManager's static fields, and read back positions, shown
 * objects and the text box. Time.frames is never reset, so the tests wait for durations rather
 * than for absolute times.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time, each on hornetLevel as the example builds it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HornetLevelTests
{
    private readonly GameObject player;

    /// <summary>
    /// Loading clears Host.objects and the physics pairs, so each test works on newly built
    /// objects.
    /// </summary>
    public HornetLevelTests()
    {
        HornetLevel.Load();
        Host.Frame();
        player = Get("player");
    }

    /// <summary>
    /// This searches Host.objects, so unlike GameObject.Find it finds hidden objects too. First
    /// throws if no object has the name.
    /// </summary>
    private static GameObject Get(string name) => Host.objects.First(o => o.name == name);

    private static bool Shown(string name) => Get(name).activeInHierarchy;

    /// <summary>
    /// Text is null while the box is hidden, which tells a hidden box apart from one with empty
    /// text.
    /// </summary>
    private static string Text => Shown("textBox") ? Get("textBox").GetComponent<TextMeshProUGUI>().text : null;

    private static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Asserting each command keeps a mistyped one from being skipped silently.
            Assert.True(HornetLevel.Command(command));
        }
    }

    // Puts the player on the object, for two frames: the one it enters in, and one it stays in.
    private void Put(string name)
    {
        player.transform.position = Get(name).transform.position;
        // 0.04 s is two frames of 0.02 s: the first step sees the new overlap as Enter, the second
        // as Stay.
        Host.Run(0.04f);
    }

    private static void AssertAt(GameObject o, float x, float y)
    {
        Assert.Equal(x, o.transform.position.x, 3);
        Assert.Equal(y, o.transform.position.y, 3);
    }

    [Fact]
    public void WalkMovesAtRunSpeedAnimatesAndFlipsWhileCanWalkIsShown()
    {
        Animator animator = player.GetComponent<Animator>();
        SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();
        Play("left 1");
        // Horizontal is -1 for left, so the expected velocity is a run speed of 2.5 leftward.
        Assert.Equal(-2.5f, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(animator.GetBool("isWalking"));
        Assert.True(sprite.flipX);
        Play("right 0.5");
        Assert.False(sprite.flipX);
        Play("wait 0.1");
        Assert.False(animator.GetBool("isWalking"));
        Get("canWalk").SetActive(false);
        float x = player.transform.position.x;
        Play("right 1");
        AssertAt(player, x, 0f);
    }

    [Fact]
    public void TouchingAHornetLogsAndShowsTheEnding()
    {
        StringWriter log = new StringWriter();
        // Debug.Log writes with Console.WriteLine, so redirecting Console.Out captures it.
        Console.SetOut(log);
        Get("hornet1").SetActive(true);
        Put("hornet1");
        Assert.Contains("triggered", log.ToString());
        Assert.True(Shown("ending"));
    }

    [Fact]
    public void DoorsMoveThePlayerAndTheCameraToTheNextRoom()
    {
        GameObject camera = Get("Main Camera");
        // At 2.5 units a second, 2 s covers 5 units. That is past x 3.75, where the player's
        // 1-unit box first overlaps doorRight's 1.5-unit box at x 5 (reach (1 + 1.5) / 2 = 1.25).
        Play("right 2", "wait 0.1");
        Assert.InRange(player.transform.position.x, 9.25f, 11.5f);
        AssertAt(camera, 15f, 0f);
        Put("doorLeft");
        AssertAt(player, 2f, 0f);
        AssertAt(camera, 0f, 0f);
        Put("doorUp");
        AssertAt(player, 0f, 12f);
        AssertAt(camera, 0f, 15f);
        Put("doorDown");
        AssertAt(player, 0f, 1f);
        AssertAt(camera, 0f, 0f);
    }

    [Fact]
    public void BeesFlyAtTheirSpeedBounceOffWallsAndFaceTheirWay()
    {
        // Showing beeBox makes its bees active, and one frame gives them Start.
        Get("beeBox").SetActive(true);
        Host.Frame();
        GameObject bee = Get("bee1");
        Rigidbody2D body = bee.GetComponent<Rigidbody2D>();
        Assert.Equal(750f, body.velocity.magnitude, 1);
        // A bee's x scale is expected to be 4 with the sign of its direction.
        Assert.Equal(body.velocity.x < 0f ? -4f : 4f, bee.transform.localScale.x);
        bee.transform.position = new Vector3(10000f, 0f, 0f);
        body.velocity = new Vector2(750f, 0f);
        // At 750 units a second (15 a frame) from x 10000, bee1's 40-unit box reaches the right
        // wall's inner edge at 10600 once x passes 10580. That is about 0.77 s in, so within the 1
        // s run it has bounced back at -750.
        Host.Run(1f);
        Assert.Equal(-750f, body.velocity.x, 1);
        Assert.Equal(-4f, bee.transform.localScale.x);
    }

    [Fact]
    public void ArrowBlinksEveryHalfSecondWhileShown()
    {
        GameObject arrow = Get("arrow");
        Image image = arrow.GetComponent<Image>();
        arrow.SetActive(true);
        // 0.48 s is 24 frames, one short of the half second; the 25th frame turns the arrow off.
        Host.Run(0.48f);
        Assert.True(image.enabled);
        Host.Run(0.02f);
        Assert.False(image.enabled);
        Host.Run(0.5f);
        Assert.True(image.enabled);
        arrow.SetActive(false);
        // Hidden, the arrow keeps its last state, and showing it again starts the half-second
        // count afresh.
        Host.Run(1.5f);
        Assert.True(image.enabled);
        arrow.SetActive(true);
        Host.Run(0.5f);
        Assert.False(image.enabled);
    }

    [Fact]
    public void SignShowsItsTextUntilThePlayerStepsAway()
    {
        Put("sign");
        Assert.Equal("East: the hives. North: the meadow.", Text);
        Play("right 1");
        Assert.Null(Text);
        Assert.Equal("", Get("textBox").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void MusicZoneHidesTheMusicOnlyForThePlayer()
    {
        // The ball has a body and a solid 1-unit box on the zone, yet the music must stay shown,
        // so only the player counts.
        GameObject ball = new GameObject("ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BoxCollider2D>();
        ball.transform.position = Get("musicZone").transform.position;
        Host.Frame();
        Assert.True(Shown("music"));
        Put("musicZone");
        Assert.False(Shown("music"));
    }

    [Fact]
    public void GateSwitchesItsObjectsOnceHoneyReachesWhatItRequires()
    {
        scr_gameManager.honeyCollected = 2;
        Host.Frame();
        Assert.False(Shown("gateOpen"));
        Assert.True(Shown("gateClosed"));
        scr_gameManager.honeyCollected = 3;
        Host.Frame();
        Assert.True(Shown("gateOpen"));
        Assert.False(Shown("gateClosed"));
    }

    [Fact]
    public void DialogueStepsThroughItsLinesWithTheirClipsAndStopsThePlayerMeanwhile()
    {
        scr_interact talk = Get("beekeeper").GetComponent<scr_interact>();
        AudioSource voice = talk.GetComponent<AudioSource>();
        Put("beekeeper");
        Assert.Equal("Hello, little one.", Text);
        Assert.True(Shown("arrow"));
        Play("right 0.5");
        // While talking, the player is held still: half a second of right input leaves it at the
        // beekeeper's spot.
        AssertAt(player, -6f, 3f);
        Play("space");
        Assert.Equal("The hives east are full of honeycomb.", Text);
        Assert.Same(talk.audioClips[1], voice.clip);
        Assert.True(voice.isPlaying);
        Play("space");
        Assert.Null(Text);
        Assert.False(Shown("arrow"));
        // One second right takes the player 2.5 units off, past the 1.5 reach between the 2-unit
        // trigger and the 1-unit player. Walking back then starts the dialogue again from its
        // first line.
        Play("right 1", "space", "left 1");
        Assert.Equal("Hello, little one.", Text);
    }

    [Fact]
    public void ActivatorsSwitchTheirObjectsOnceAfterTheirLastLinesClipOrTheirCutscene()
    {
        Put("queen");
        Play("space", "space");
        Assert.Null(Text);
        Assert.False(Shown("key"));
        // Each clip lasts 1 s, so the key shows only after the last line's clip ends.
        Play("wait 1");
        Assert.True(Shown("key"));
        Assert.False(Shown("crown"));
        Put("house");
        // Moving to the house and back leaves and re-enters the queen's trigger, and she is
        // expected to stay silent.
        Put("queen");
        Assert.Null(Text);
        PlayableDirector cutscene = Get("cutsceneZone").GetComponent<PlayableDirector>();
        // The cutscene asset lasts 2 s, which the 1.9 s and 2.1 s waits bracket.
        cutscene.GetComponent<scr_interact>().StartTrigger();
        Assert.Equal(PlayState.Playing, cutscene.state);
        Play("wait 1.9");
        Assert.False(Shown("bridge"));
        Play("wait 0.2");
        Assert.True(Shown("bridge"));
        Assert.False(Shown("rubble"));
    }

    [Fact]
    public void HivePlaysItsCloseupThenOpensItsDialogueAndGivesAComb()
    {
        Put("hive1");
        Assert.Equal("Press Space to take the honeycomb.", Text);
        Play("space");
        Assert.Null(Text);
        // Hornets may not spawn during the 2 s close-up. After it, the dialogue, hint and comb
        // show and the hive hides.
        Assert.False(scr_gameManager.canSpawnHornets);
        Assert.Equal(PlayState.Playing, Get("closeup1").GetComponent<PlayableDirector>().state);
        Assert.True(Shown("getSound"));
        Play("wait 2");
        Assert.Equal("Honeycomb!", Text);
        AssertAt(Get("hiveDialogue1"), 12f, 3f);
        Assert.True(Shown("hint1"));
        Assert.True(Shown("comb1"));
        Assert.True(scr_gameManager.canSpawnHornets);
        Assert.False(Shown("hive1"));
    }

    [Fact]
    public void HouseTurnsACombIntoHoneyAndOtherInteractionsSwitchObjects()
    {
        Put("house");
        Play("space");
        Assert.Equal("I don't have any honeycomb.", Text);
        scr_gameManager.AddComb();
        Play("space");
        Assert.False(Shown("comb1"));
        Assert.True(Shown("honey1"));
        Assert.True(Shown("getSound"));
        Play("wait 0.4");
        Assert.False(Shown("getSound"));
        Put("flowers");
        Play("space");
        Assert.Null(Text);
        Assert.True(Shown("beeBox"));
        Assert.False(Shown("flowerBuds"));
    }

    [Fact]
    public void HornetWaveShowsForTheHivesClearedOnlyWhileHornetsMaySpawn()
    {
        scr_gameManager.canSpawnHornets = false;
        scr_gameManager.hivesCleared = 2;
        Put("doorRight");
        // 2.1 s without canSpawnHornets shows no hornets. With it, hivesCleared 2 shows hornet2
        // but not the next wave.
        Play("wait 2.1");
        Assert.False(Shown("hornet2"));
        scr_gameManager.canSpawnHornets = true;
        Play("wait 2");
        Assert.True(Shown("hornet2"));
        Assert.False(Shown("hornet3"));
    }

    [Fact]
    public void HornetCutscenePlaysOnceAfterTwoSecondsInView()
    {
        PlayableDirector cutscene = Get("hornetCutscene").GetComponent<PlayableDirector>();
        // After doorUp the camera sits at (0, 15). WorldToViewportPoint gives the cutscene at (-5,
        // 17) about (-5 / 17.78 + 0.5, 2 / 10 + 0.5) = (0.22, 0.7), inside the view.
        Put("doorUp");
        Play("wait 1.9");
        Assert.Equal(PlayState.Paused, cutscene.state);
        Play("wait 0.2");
        Assert.Equal(PlayState.Playing, cutscene.state);
        Play("wait 4");
        Assert.Equal(PlayState.Paused, cutscene.state);
    }

    [Fact]
    public void StoryShowsWithFourHoney()
    {
        scr_gameManager.honeyCollected = 3;
        Host.Frame();
        Assert.False(Shown("story1"));
        scr_gameManager.honeyCollected = 4;
        Host.Frame();
        Assert.True(Shown("story2"));
        Assert.False(Shown("gateDialogue"));
    }

    [Fact]
    public void MenuRestartsAfreshQuitsAndOpensTheSite()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Play("right 1");
        Get("ending").SetActive(true);
        scr_gameManager.honeyCollected = 2;
        // wait 0.1 gives five frames after the restart, and the player is looked up by name again
        // rather than through the field.
        Play("restart", "wait 0.1");
        Assert.False(Shown("ending"));
        AssertAt(Get("player"), 0f, 0f);
        Assert.Equal(0, scr_gameManager.honeyCollected);
        Play("site");
        Assert.Contains("http://game-site.example/", log.ToString());
        Play("quit");
        Assert.True(Host.quit);
        // Host.quit is static, so it is cleared to let later tests run.
        Host.quit = false;
    }
}
