// The engine's part: builds the gameplay scene (scene 2) in code, since Unity scenes are not written, with
// the objects, names and tags that the scripts look up; and does what a player does in it. The example
// and the tests both play through here.
using System;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static class GameplayScene
{
    /// <summary>
    /// The array itself, not a copy, is handed to Gm.Time in Build, so a change to an entry reaches
    /// every later run of the process.
    /// </summary>
    public static readonly int[] LevelSeconds = { 60, 70, 80, 90, 100, 100, 100, 100, 100, 100 };

    // A new run on level (1 to 10): the engine starts afresh, scene 2 loads and its first frame runs.
    public static void Play(int level)
    {
        // Reset comes first so no object, PlayerPrefs value or time scale from an earlier run
        // survives. It also destroys the earlier Gm, and a destroyed Object compares equal to
        // null, so the new Gm's Awake finds no instance and keeps itself.
        Engine.Reset();
        // The builder captures level - 1, so Build gets the 0-based index: Play(1) gives gm.level
        // 0. Application.LoadLevel also reaches this builder through Engine.Step, so a reload
        // within the run builds with the same level.
        Engine.BuildScene = scene => Build(scene, level - 1);
        // Awake runs during building, as each script is added to a still-active object. Start and
        // Update wait for a Step.
        Engine.Load(2);
        // This first frame runs Start and Update on the active scripts before Play returns, so the
        // scene is already live when the caller acts.
        Engine.Step();
    }

    public static void Wait(double seconds)
    {
        // Seconds become whole frames of FrameTime 0.02, rounded half to even: 1 s gives 50
        // frames, and 0.01 s gives 0.5, rounded to 0 frames. Game time advances by FrameTime *
        // timeScale per frame, so at timeScale 0 these frames pass no game time.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
            Engine.Step();
    }

    // Any object of the scene, active or not.
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    // A player's action happens inside a frame, as in Unity; each of these runs that frame.
    public static void Move(string name, Vector3 position)
    {
        // Find also returns inactive objects, and the position is given in world space. It becomes
        // localPosition by subtracting the parent's position.
        Find(name).transform.position = position;
        // The frame after the move lets scripts that check positions in Update react within this
        // same call.
        Engine.Step();
    }

    // OTHER's collider enters or leaves the trigger NAME; a hidden object or a collider that is off touches nothing.
    public static void Touch(string name, string other, bool enter)
    {
        // Both lookups include inactive objects, so activity is checked on the next line.
        // GetComponent<Collider> also matches the Player's CapsuleCollider.
        GameObject trigger = Find(name), toucher = Find(other);
        var collider = toucher.GetComponent<Collider>();
        // Both objects must be active counting their parents, and the toucher's collider must be
        // on. The trigger's own collider is not checked.
        if (trigger.activeInHierarchy && toucher.activeInHierarchy && collider.enabled)
            trigger.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", collider);
        else
            Console.WriteLine("no contact: " + other + " and " + name);
        // A frame passes even when there is no contact, so every action costs exactly one frame.
        Engine.Step();
    }

    // A button: METHOD on NAME's scripts, ARG a number or an object's name.
    public static void Click(string name, string method, string arg = null)
    {
        var button = Find(name);
        // The button is checked with activeInHierarchy, so a button under a hidden parent is
        // refused. HackButton is refused until Hack is shown.
        if (!button.activeInHierarchy)
            Console.WriteLine(name + " is not shown");
        else if (arg == null)
            button.SendMessage(method);
        else if (int.TryParse(arg, out int number))
            button.SendMessage(method, number);
        else
            button.SendMessage(method, Find(arg));
        Engine.Step();
    }

    /// <summary>
    /// The constructor adds the components while the object is still active and parentless. Its
    /// scripts therefore get Awake at once, before the parent is set and even if the object is then
    /// made inactive.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active, params Type[] types)
    {
        var o = new GameObject(name, types);
        if (parent != null)
            o.transform.parent = parent.transform;
        // With active false, Start and Update wait until something activates the object.
        o.SetActive(active);
        return o;
    }

    static GameObject Make(string name, string tag, GameObject parent, Vector3 position, params Type[] types)
    {
        var o = Make(name, parent, true, types);
        // Tag and position are set after construction, so the object's own Awake saw "Untagged"
        // and the origin. The position is local, offset from the parent by translation only.
        o.tag = tag;
        o.transform.localPosition = position;
        return o;
    }

    static void Build(int scene, int level)
    {
        // Scene 2 is the only scene built. A load of any other index leaves only the objects kept
        // with DontDestroyOnLoad.
        if (scene != 2)
        {
            Console.WriteLine("[scene] scene " + scene + " is not part of these scripts");
            return;
        }
        // On a later load in the same run, the kept Gm stays and this copy removes itself in its
        // Awake. The next two assignments then reach only the removed copy.
        var gm = Make("Gm", null, true, typeof(Gm)).GetComponent<Gm>();
        gm.level = level;
        gm.Time = LevelSeconds;

        // The GameController tag is how scripts reach LevelManager, for example Level_One's Start.
        var manager = Make("GameController", "GameController", null, new Vector3(), typeof(LevelManager)).GetComponent<LevelManager>();
        manager.MiniMap = Make("MiniMap", "MiniMap", null, new Vector3());
        manager.Game_Elements = new Game_Dialogues
        {
            Timer_txt = Make("Timer", null, true, typeof(Text)).GetComponent<Text>(),
            LevelFailed = Make("LevelFailed", null, false),
            LevelComplete = Make("LevelComplete", null, false),
            LoadingScreen = Make("LoadingScreen", null, false)
        };
        manager.SFX_Elements = new SFX_Objects { Background_SFX = Make("BackgroundMusic", null, true, typeof(AudioSource)) };
        // The Player is built active, so detectionScript gets Awake now. Turned off next, it gets
        // Start only once a script activates it, as Level_One's Start does.
        manager.Player = Make("Player", "Player", null, new Vector3(), typeof(CapsuleCollider), typeof(detectionScript));
        manager.Player.SetActive(false);
        // As children, Root and PlayerCamera follow the Player's position and hide with it.
        manager.Root = Make("Root", manager.Player, true);
        manager.PlayerCamera = Make("PlayerCamera", manager.Player, true);
        manager.SniperMode = Make("SniperMode", null, false);
        manager.shootUI = Make("ShootUI", null, false);
        manager.Stars = new[] { 1, 2, 3 }.Select(i => Make("Star" + i, null, false)).ToArray();
        manager.PopUps = new[] { 1, 2, 3 }.Select(i => Make("PopUp" + i, null, true, typeof(AudioSource))).ToArray();
        manager.Nextlevel = Make("Next", null, true);
        // Sprites are not GameObjects, so Find never returns them. Toggle starts showing
        // ThirdMode.
        manager.ThirdMode = new Sprite { name = "ThirdMode" };
        manager.Sniper = new Sprite { name = "Sniper" };
        manager.Toggle = Make("Toggle", null, true, typeof(Image)).GetComponent<Image>();
        manager.Toggle.sprite = manager.ThirdMode;
        manager.Fill = Make("Fill", null, true, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        manager.Controls = Make("Controls", null, true, typeof(CanvasGroup));
        manager.ContolsImage = Make("ControlsImage", null, true, typeof(Image));
        manager.TimesUp = Make("TimesUp", null, false);
        manager.TotalEnemies = Make("TotalEnemies", null, true, typeof(Text)).GetComponent<Text>();
        manager.SlashText = Make("SlashText", null, true, typeof(Text)).GetComponent<Text>();

        // The enemies' bullet is a prefab: kept out of the scene, cloned into it.
        var bullet = new GameObject("Bullet", typeof(Collider));
        Engine.objects.Remove(bullet);
        manager.Levels = new GameObject[10];
        for (int n = 1; n <= 10; n++)
        {
            // Level scripts are found by type name in LevelManager's assembly: "Level_One" for
            // level 1, "Level_2" to "Level_10" otherwise. A missing class leaves that level object
            // without a script.
            var script = typeof(LevelManager).Assembly.GetType(n == 1 ? "Level_One" : "Level_" + n);
            var stage = manager.Levels[n - 1] = Make("Level-" + n, null, false, script == null ? new Type[0] : new[] { script });
            // Only level 10 gets the Transport. Its mover starts off, with a path from (70, 0, 0)
            // to (70, 0, 100), and of its ten children only Transport-9 is hidden.
            if (n == 10)
            {
                var transport = Make("Transport", "Untagged", stage, new Vector3(70, 0, 0), typeof(splineMove));
                transport.GetComponent<splineMove>().enabled = false;
                transport.GetComponent<splineMove>().waypoints = new[] { new Vector3(70, 0, 0), new Vector3(70, 0, 100) };
                for (int i = 0; i < 10; i++)
                    Make("Transport-" + i, transport, i != 9);
            }
            // Spawn and Destination sit at z = n. Level 3 has spawn (0, 0, 3) and destination (60,
            // 0, 3), with its cutscene camera hidden under the destination.
            Make("Spawn-" + n, "spawn", stage, new Vector3(0, 0, n));
            var destination = Make("Destination-" + n, "Destination", stage, new Vector3(60, 0, n));
            Make("CutsceneCamera-" + n, destination, false);
            // The enemy patrols z 0 to 6 once its level is active. At speed 2, one frame moves
            // 0.04, so a leg takes 150 frames, which is 3 s.
            var enemy = Make("Enemy-" + n, "Enemy", stage, new Vector3(30, 0, 0), typeof(Collider), typeof(Animation), typeof(splineMove), typeof(DeadlyEnemies));
            enemy.GetComponent<splineMove>().waypoints = new[] { new Vector3(30, 0, 0), new Vector3(30, 0, 6) };
            // Every enemy shares the one out-of-scene bullet.
            enemy.GetComponent<DeadlyEnemies>().Bullet = bullet;
            enemy.GetComponent<DeadlyEnemies>().Muzzle = Make("Muzzle-" + n, "Untagged", enemy, new Vector3(0, 1.5f, 0));
            // Survivors appear on levels 4 and 6 to 10.
            if (n == 4 || n >= 6)
                Make("Survivor-" + n, "Survivor", stage, new Vector3(65, 0, 0), typeof(Animator));
            // A level script with a TypingHero field gets a hidden hero. Only level 8's hero has
            // an Animator. The level script is the stage's only MonoBehaviour, so
            // GetComponent<MonoBehaviour> returns it.
            var hero = script?.GetField("TypingHero");
            if (hero != null)
                hero.SetValue(stage.GetComponent<MonoBehaviour>(), Make("TypingHero-" + n, stage, false, n == 8 ? new[] { typeof(Animator) } : new Type[0]));
        }

        var destinationObject = Make("FinalDestination", null, true, typeof(Collider), typeof(FinalDestination));
        var arrow = Make("Arrow", "Untagged", destinationObject, new Vector3(0, 3, 0), typeof(ArrowIndicator));
        arrow.GetComponent<ArrowIndicator>().Up = 4;
        arrow.GetComponent<ArrowIndicator>().down = 2;
        Make("Beacon", destinationObject, true);
        destinationObject.GetComponent<FinalDestination>().Player = manager.Player;
        destinationObject.GetComponent<FinalDestination>().Arrow = arrow;
        manager.FinalDestination = destinationObject;

        Make("Dialogue", null, true, typeof(Text), typeof(Dialogue));
        // The Fader starts at alpha 0, so the screen starts uncovered.
        Make("Fader", null, true, typeof(CanvasGroup), typeof(Fader)).GetComponent<CanvasGroup>().alpha = 0;
        foreach (var sound in new[] { "LevelFailedSFX", "LevelCompleteSFX", "DoorOpen" })
            Make(sound, null, true, typeof(AudioSource));

        var door = Make("Door", null, true, typeof(Animator));
        door.GetComponent<Animator>().enabled = false;
        // Hack is hidden, so HackButton and LockPanel count as inactive through their parent,
        // though their own flags are on.
        var hack = Make("Hack", null, false);
        Make("HackButton", hack, true);
        var matcher = Make("LockPanel", hack, true, typeof(securitymatcher)).GetComponent<securitymatcher>();
        // Locks get a RectTransform at local y 100 and are then hidden. The three Glows start
        // hidden too.
        matcher.Locks = new[] { 1, 2, 3 }.Select(i => Make("Lock" + i, "Untagged", matcher.gameObject, new Vector3(0, 100, 0), typeof(RectTransform))).ToArray();
        foreach (var l in matcher.Locks)
            l.SetActive(false);
        matcher.Glows = new[] { 1, 2, 3 }.Select(i => Make("Glow" + i, matcher.gameObject, false)).ToArray();
        var security = Make("SecurityLock", null, true, typeof(Collider), typeof(SecutiySystem)).GetComponent<SecutiySystem>();
        security.Animator = door.GetComponent<Animator>();
        security.Hack = hack;

        Make("PlayerBullet", null, true, typeof(Collider), typeof(PlayerBullet));
    }
}
