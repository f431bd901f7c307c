// What a player does in a level, one short test each, then the rules that it rests on. Each test plays a
// level afresh on the scene that example/ builds and reads what a player would see and hear.
using System;
using System.IO;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects everything the game writes to Console so that Printed can count log lines. xUnit
    /// builds a new GameTests for each test, so every test starts with an empty writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Console.SetOut is process-wide, which is why the assembly attribute turns off parallel
        // tests; otherwise two tests' logs would mix in one writer.
        Console.SetOut(output);
    }

    /// <summary>
    /// Counts only whole lines that equal the text after trimming, so a trailing "\r" still matches
    /// but a longer line does not. For example, the output "inside\r\ninside now\n" gives 1 for
    /// "inside".
    /// </summary>
    int Printed(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);
    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so this checks what is actually
    /// visible. The asserts that need an object's own flag use activeSelf instead.
    /// </summary>
    static bool Shown(string name) => Find(name).activeInHierarchy;
    static LevelManager Manager => Find("GameController").GetComponent<LevelManager>();
    static string Said => Find("Dialogue").GetComponent<Text>().text;
    static bool Played(string name) => Find(name).GetComponent<AudioSource>().isPlaying;
    /// <summary>
    /// Counts spawned bullets by Unity's "(Clone)" suffix among all live engine objects.
    /// </summary>
    static int Bullets() => Engine.objects.Count(o => o.name == "Bullet(Clone)");

    /// <summary>
    /// The 0.1 s wait comes after the point where LevelStartShowsOnlyThatLevel sees the player
    /// appear at 0.02 s, so the touch lands on a visible player.
    /// </summary>
    static void Reach(int level)
    {
        Play(level);
        Wait(0.1);
        Touch("FinalDestination", "Player", true);
    }

    /// <summary>
    /// Always level 1, the level whose scene holds SecurityLock, Door and LockPanel.
    /// </summary>
    static void OpenPanel()
    {
        Play(1);
        Wait(0.1);
        Touch("SecurityLock", "Player", true);
    }

    /// <summary>
    /// index is zero-based but the lock objects are numbered from one, so Stop(0, 0) moves Lock1 to
    /// y 0 and sends "0" to checkPosition.
    /// </summary>
    static void Stop(int index, float y)
    {
        Move("Lock" + (index + 1), new Vector3(0, y, 0));
        Click("LockPanel", "checkPosition", index.ToString());
    }

    [Fact]
    public void LevelStartShowsOnlyThatLevel()
    {
        Play(3);
        Assert.Equal(1, Printed("[ad] banner hidden"));
        // Builds the ten level names and keeps the visible ones, so any extra visible level makes
        // the sequence differ.
        Assert.Equal(new[] { "Level-3" }, Enumerable.Range(1, 10).Select(n => "Level-" + n).Where(Shown));
        Assert.Equal("80", Manager.Game_Elements.Timer_txt.text);
        Assert.Equal("1", Manager.TotalEnemies.text);
        Assert.Equal("/1", Manager.SlashText.text);
        Assert.Equal(Find("Spawn-3").transform.position, Find("Player").transform.position);
        Assert.Equal(Find("Destination-3").transform.position, Find("FinalDestination").transform.position);
        Assert.Same(Find("CutsceneCamera-3"), Find("FinalDestination").GetComponent<FinalDestination>().Camera);
        // The player is checked only after 0.02 s, because its activation is not asserted at the
        // moment Play returns.
        Wait(0.02);
        Assert.True(Shown("Player"));
    }

    [Fact]
    public void CountdownRunsOutAndFailsTheLevel()
    {
        Play(1);
        Wait(1);
        // One second in, the timer reads 58 and the fill bar is 0.58, i.e. timer / 100 here.
        // TimesUp then appears between 58.9 and 59.1 seconds of play.
        Assert.Equal(58, Manager.timer);
        Assert.Equal(0.58f, Find("Fill").transform.localScale.x, 3);
        Wait(57.9);
        Assert.False(Shown("TimesUp"));
        Wait(0.2);
        Assert.True(Shown("TimesUp"));
        Assert.True(Played("LevelFailedSFX"));
        Assert.False(Shown("LevelFailed"));
        // The failure panel follows TimesUp by about a second, and ShowAd(4) is printed exactly
        // once.
        Wait(1);
        Assert.True(Shown("LevelFailed"));
        Assert.True(AudioListener.pause);
        Assert.Equal(1, Printed("[ad] ShowAd(4)"));
    }

    [Fact]
    public void PerspectiveSwitchesToSniperAndBack()
    {
        Play(1);
        Wait(0.1);
        Click("GameController", "SwitchPlayerPerspective");
        Assert.False(Shown("Root") || Shown("PlayerCamera"));
        Assert.True(Shown("SniperMode") && Shown("ShootUI"));
        Assert.Equal("Sniper", Manager.Toggle.sprite.name);
        Assert.Equal(0, Find("ControlsImage").GetComponent<Image>().color.a);
        Click("GameController", "SwitchPlayerPerspective");
        Assert.True(Shown("Root") && Shown("PlayerCamera"));
        Assert.False(Shown("SniperMode") || Shown("ShootUI"));
        Assert.Equal("ThirdMode", Manager.Toggle.sprite.name);
        Assert.Equal(1, Find("ControlsImage").GetComponent<Image>().color.a);
    }

    [Fact]
    public void PauseHaltsTheTimerAndResumeUndoesIt()
    {
        Play(2);
        Click("GameController", "PauseGame");
        // With timeScale at 0, Wait(5) leaves the timer unchanged. After resuming, one second
        // lowers it by exactly 1.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("MiniMap"));
        Assert.True(AudioListener.pause);
        Assert.Equal(1, Printed("[ad] ShowAd(2)"));
        float timer = Manager.timer;
        Wait(5);
        Assert.Equal(timer, Manager.timer);
        Click("GameController", "ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("MiniMap"));
        Assert.False(AudioListener.pause);
        Wait(1);
        Assert.Equal(timer - 1, Manager.timer);
    }

    [Fact]
    public void RetryWhilePausedReloadsTheSameLevel()
    {
        Play(3);
        Wait(3);
        Click("GameController", "PauseGame");
        Click("GameController", "RetryLevel");
        Assert.True(Shown("LoadingScreen"));
        // The first "scene 2 loaded" line comes from Play itself. A second one appears between 1.9
        // and 2.1 s after RetryLevel, which dates the reload.
        Wait(1.9);
        Assert.Equal(1, Printed("[scene] scene 2 loaded"));
        Wait(0.2);
        Assert.Equal(2, Printed("[scene] scene 2 loaded"));
        Assert.True(Shown("Level-3"));
        Assert.False(AudioListener.pause);
        // 79 is level 3's starting 80 less one, so the 3 s played before the retry are not carried
        // over.
        Assert.Equal(79, Manager.timer);
    }

    [Fact]
    public void NextLevelReloadsOnTheNextLevel()
    {
        Play(3);
        Click("GameController", "NextLevel");
        // Levels are stored from zero: Play(3) is index 2, and NextLevel makes it 3, which is
        // Level-4 with its 90-second timer.
        Assert.Equal(3, Gm.G_instance.level);
        Assert.True(Shown("LoadingScreen"));
        Wait(2.1);
        Assert.True(Shown("Level-4"));
        Assert.False(Shown("Level-3"));
        Assert.Equal("90", Manager.Game_Elements.Timer_txt.text);
    }

    [Fact]
    public void MainMenuLoadsSceneOne()
    {
        Play(1);
        Click("GameController", "MainMenu");
        // Scene index 1 is loaded and GameController no longer exists, so the gameplay scene was
        // replaced rather than layered.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(Find("GameController"));
    }

    [Fact]
    public void ReachingTheDestinationCompletesTheLevel()
    {
        Reach(1);
        Assert.False(Shown("Arrow"));
        Assert.Equal(0, Find("Controls").GetComponent<CanvasGroup>().alpha);
        Assert.False(Find("Player").GetComponent<Collider>().enabled);
        // Stored now to prove the timer stops once the destination is reached.
        float timer = Manager.timer;
        Wait(0.5);
        // The fader is about halfway in after 0.5 s, before the cutscene camera takes over near
        // 1.1 s.
        Assert.InRange(Find("Fader").GetComponent<CanvasGroup>().alpha, 0.4f, 0.6f);
        Wait(0.6);
        Assert.True(Shown("CutsceneCamera-1") && Shown("TypingHero-1"));
        Assert.False(Shown("Toggle") || Shown("MiniMap") || Shown("Beacon") || Shown("Player"));
        Wait(2);
        Assert.Equal(0, Find("Fader").GetComponent<CanvasGroup>().alpha);
        Assert.StartsWith("So this facility", Said);
        Wait(5);
        Assert.False(Shown("CutsceneCamera-1") || Shown("BackgroundMusic"));
        Assert.True(Shown("LevelComplete") && Played("LevelCompleteSFX"));
        Assert.Equal(timer, Manager.timer);
        // Finishing level 1 writes its result under index 0 (two stars here) and sets "Level2" to
        // 1.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        // Stars pop one per second, each with its own sound; the third never shows because only
        // two were earned.
        Assert.True(Shown("Star1") && Played("PopUp1"));
        Assert.False(Shown("Star2"));
        Wait(1);
        Assert.True(Shown("Star2") && Played("PopUp2"));
        Wait(1);
        Assert.False(Shown("Star3"));
        Assert.Equal(1, Printed("[ad] ShowAd(3)"));
        Assert.True(Shown("Next"));
    }

    /// <summary>
    /// Seconds played on level 5 before touching the destination: 24 still earns three stars, 49
    /// two, and 50 only one, so the thresholds fall within 24 to 49 and 49 to 50.
    /// </summary>
    [Theory]
    [InlineData(24, 3)]
    [InlineData(49, 2)]
    [InlineData(50, 1)]
    public void StarsFollowTheTimeLeft(int seconds, int stars)
    {
        Play(5);
        Wait(seconds);
        Touch("FinalDestination", "Player", true);
        // 11 s covers the roughly 8 s cutscene before LevelComplete plus the pop-ups at one-second
        // steps.
        Wait(11);
        Assert.Equal(stars, PlayerPrefs.GetInt("LevelStar4"));
        Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Shown("Star" + i)));
    }

    [Fact]
    public void EachLevelPlaysItsOwnCutscene()
    {
        // Each Reach starts a fresh Play, so the four levels run one after another in a single
        // test.
        Reach(4);
        Wait(1.1);
        Assert.True(Find("Survivor-4").GetComponent<Animator>().bools["Talk"]);
        Assert.True(Shown("Player"));
        Reach(7);
        Wait(1.1);
        Assert.Equal("Terrified", Find("Survivor-7").GetComponent<Animator>().state);
        Reach(8);
        Wait(1.1);
        Assert.True(Find("Survivor-8").GetComponent<Animator>().bools["Die"]);
        Assert.True(Shown("TypingHero-8") && Find("TypingHero-8").GetComponent<Animator>().bools["SingleShot"]);
        Assert.False(Shown("Player"));
        Reach(10);
        // Level 10's transport starts moving about 8 s after arrival, the player stays hidden, and
        // the final LevelComplete offers no Next button.
        Wait(8.1);
        Assert.True(Find("Transport").GetComponent<splineMove>().enabled && Shown("Transport-9"));
        Assert.False(Shown("Player"));
        Wait(17);
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("Next"));
    }

    [Fact]
    public void BoughtRemoveAdsShowsNoAd()
    {
        Play(1);
        // The flag is set after Play, so it only has to be read when an ad would be requested.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Click("GameController", "PauseGame");
        Click("GameController", "ResumeGame");
        Touch("FinalDestination", "Player", true);
        Wait(11);
        Assert.True(Shown("Star3") || Shown("Star2"));
        Play(1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Wait(61);
        Assert.True(Shown("LevelFailed"));
        // Both the pause and the level failure would otherwise print ShowAd, as the earlier tests
        // show.
        Assert.DoesNotContain("ShowAd", output.ToString());
    }

    [Theory]
    [InlineData(4, "You have to find you friend he is somewhere near")]
    [InlineData(5, "Get furthur inside the facility and kill all the enemies.")]
    [InlineData(6, "Save your comrade before the enemies kill him")]
    public void MissionLineIsTypedAtLevelStart(int level, string line)
    {
        Play(level);
        // Allows 0.4 s before typing plus 0.08 s per character. The level 6 line has 45
        // characters, giving 0.4 + 3.6 = 4.0 s.
        Wait(0.4 + line.Length * 0.08);
        Assert.Equal(line, Said);
    }

    [Fact]
    public void DialogueClearsTypesAndFadesOut()
    {
        Play(1);
        var text = Find("Dialogue").GetComponent<Text>();
        text.text = "old";
        Find("Dialogue").SendMessage("PrintMessage", "Go");
        Wait(0.2);
        // For the first 0.2 s the old text stays; by 0.4 s it has been replaced by the first typed
        // letter.
        Assert.Equal("old", text.text);
        Wait(0.2);
        Assert.Equal("G", text.text);
        Wait(0.08);
        Assert.Equal("Go", text.text);
        Wait(0.3);
        // Partly transparent 0.3 s after the last letter, then empty with full alpha restored for
        // the next message.
        Assert.InRange(text.color.a, 0.1f, 0.9f);
        Wait(0.5);
        Assert.Null(text.text);
        Assert.Equal(1, text.color.a);
    }

    [Fact]
    public void EnemySpotsAndShootsThePlayer()
    {
        Play(3);
        Wait(0.1);
        // Enemy-3 reacts within 0.1 s: it stops patrolling, plays the shot clip, fires one bullet
        // from its muzzle and faces along negative x.
        Move("Player", new Vector3(28, 0, 0));
        Wait(0.1);
        var enemy = Find("Enemy-3");
        Assert.False(enemy.GetComponent<splineMove>().enabled);
        Assert.Equal("stand_Fshot", enemy.GetComponent<Animation>().clip);
        Assert.Equal(1, Bullets());
        Assert.Equal(Find("Muzzle-3").transform.position, Find("Bullet(Clone)").transform.position);
        Assert.True(enemy.transform.rotation.forward.x < -0.9f);
        // Moving the player sideways turns the enemy toward positive z within 0.4 s, and it fires
        // again about 2 s later.
        Move("Player", new Vector3(30, 0, 8));
        Wait(0.4);
        Assert.True(enemy.transform.rotation.forward.z > 0.9f);
        Wait(2);
        Assert.Equal(2, Bullets());
        // Once the player is inactive, no further bullet spawns in 4 s.
        Find("Player").SetActive(false);
        Wait(4);
        Assert.Equal(2, Bullets());
    }

    [Fact]
    public void EnemyIsToldToShootOnceAndOnlyWithinTenUnits()
    {
        Play(5);
        Wait(0.1);
        // At this position nothing prints and the enemy keeps patrolling. At (30, 0, 0), 10.5
        // units along z away, "inside" appears exactly once over a whole second.
        Move("Player", new Vector3(30, 0, -10.5f));
        Wait(1);
        Assert.Equal(0, Printed("inside"));
        Assert.True(Find("Enemy-5").GetComponent<splineMove>().enabled);
        Move("Player", new Vector3(30, 0, 0));
        Wait(1);
        Assert.Equal(1, Printed("inside"));
        Assert.Equal(1, Bullets());
    }

    [Fact]
    public void PlayerBulletLogsOnlyEnemyHits()
    {
        Play(1);
        // Hitting the security lock logs nothing; only touching the enemy logs.
        Touch("PlayerBullet", "SecurityLock", true);
        Assert.Equal(0, Printed("I hit enemy"));
        Touch("PlayerBullet", "Enemy-1", true);
        Assert.Equal(1, Printed("I hit enemy"));
    }

    [Fact]
    public void SecurityDoorShowsAndHidesTheHackPanel()
    {
        OpenPanel();
        Assert.True(Shown("Hack") && Shown("LockPanel"));
        var matcher = Find("LockPanel").GetComponent<securitymatcher>();
        Assert.Same(Find("Door"), matcher.WhichDoor);
        Assert.Same(Find("SecurityLock"), matcher.WHichLock);
        Touch("SecurityLock", "Player", false);
        // activeSelf is used so the check fails even if only a parent was hidden.
        Assert.False(Find("Hack").activeSelf || Find("LockPanel").activeSelf);
    }

    [Fact]
    public void ThreeHitsOpenTheDoorAndResetThePuzzle()
    {
        OpenPanel();
        // Calling Matched directly opens the door. OpenPanel then restarts level 1 for the
        // lock-by-lock check.
        Click("LockPanel", "Matched", "SecurityLock");
        Assert.True(Find("Door").GetComponent<Animator>().enabled);
        OpenPanel();
        Stop(0, 0);
        Assert.True(Shown("Glow1") && Shown("Lock2"));
        Assert.False(Shown("Lock1"));
        // Offsets of 64 either way still count as hits; the next test shows 65 misses and -64.9
        // hits.
        Stop(1, 64);
        Assert.False(Played("DoorOpen"));
        Stop(2, -64);
        Assert.True(Played("DoorOpen"));
        Assert.True(Find("Door").GetComponent<Animator>().enabled);
        Assert.False(Find("Hack").activeSelf || Find("LockPanel").activeSelf || Find("SecurityLock").activeSelf);
        // After the third hit the door opens, the panel and lock close, and the puzzle is back to
        // Lock1 only, with no glow.
        Assert.Equal(new[] { true, false, false, false, false, false }, new[] { "Lock1", "Lock2", "Lock3", "Glow1", "Glow2", "Glow3" }.Select(n => Find(n).activeSelf));
    }

    [Fact]
    public void LockMissOnTheFirstStepChangesNothingAndLaterGoesBack()
    {
        OpenPanel();
        // A miss on the first lock leaves everything as it was.
        Stop(0, 65);
        Assert.True(Shown("Lock1"));
        Assert.False(Shown("Glow1") || Shown("Lock2"));
        Stop(0, -64.9f);
        // A miss on the second lock hides Lock2 and shows Lock1 again, while Glow1 stays on.
        Stop(1, -65);
        Assert.True(Shown("Lock1") && Shown("Glow1"));
        Assert.False(Shown("Lock2") || Shown("Glow2"));
    }

    [Fact]
    public void ArrowBobsBetweenDownAndUp()
    {
        Play(1);
        var arrow = Find("Arrow").transform;
        float start = arrow.localPosition.y, low = start, high = start;
        Wait(0.5);
        // 0.75 units in 0.5 s is 1.5 units per second. At that rate, sampling every 0.02 s steps
        // about 0.03, which is why the bounds allow 0.031 short of 2 and 4.
        Assert.Equal(start + 0.75f, arrow.localPosition.y, 3);
        for (int i = 0; i < 200; i++)
        {
            Wait(0.02);
            low = Math.Min(low, arrow.localPosition.y);
            high = Math.Max(high, arrow.localPosition.y);
        }
        Assert.InRange(high, 4f, 4.031f);
        Assert.InRange(low, 1.969f, 2f);
    }
}
