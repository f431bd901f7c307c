// The start: loads the gameplay scene on the level given (1 to 10), then turns the commands on standard
// input, one a line, into what a player does and sees, printing what the scripts log as it happens.
using System;
using System.Globalization;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        // The first argument picks the level, default 1. It goes to Play as 1 to 10.
        GameplayScene.Play(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped without echo.
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0 || word[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // Wait is checked before any object lookup, since its word is a number of seconds.
            // "wait 1.5" runs 75 frames.
            if (word[0] == "wait")
                GameplayScene.Wait(Number(word[1]));
            else if (word.Length < 2 || GameplayScene.Find(word[1]) == null)
                Console.WriteLine("no object named " + (word.Length < 2 ? "" : word[1]));
            else if (word[0] == "move")
                GameplayScene.Move(word[1], new Vector3(Number(word[2]), Number(word[3]), Number(word[4])));
            else if (word[0] == "enter" || word[0] == "exit")
                GameplayScene.Touch(word[1], word.Length > 2 ? word[2] : "Player", word[0] == "enter");
            else if (word[0] == "click")
                GameplayScene.Click(word[1], word[2], word.Length > 3 ? word[3] : null);
            else if (word[0] == "show")
                Console.WriteLine(Show(GameplayScene.Find(word[1])));
            else
                Console.WriteLine("unknown command " + word[0]);
        }
    }

    /// <summary>
    /// InvariantCulture makes "1.5" parse the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Trailing zeros are dropped: 0.5 prints "alpha 0.5", 1 prints "alpha 1".
    /// </summary>
    static string Alpha(float alpha) => "alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture);

    // What a player would see and hear of the object.
    static string Show(GameObject o)
    {
        Transform t = o.transform;
        var text = o.GetComponent<Text>();
        var image = o.GetComponent<Image>();
        var group = o.GetComponent<CanvasGroup>();
        var sound = o.GetComponent<AudioSource>();
        var animator = o.GetComponent<Animator>();
        var animation = o.GetComponent<Animation>();
        var collider = o.GetComponent<Collider>();
        var mover = o.GetComponent<splineMove>();
        // A missing component or default value gives null, and Where drops it before joining.
        // Scale prints only when x is not 1, and facing only when the forward direction is not
        // exactly +z.
        var seen = new[]
        {
            o.activeInHierarchy ? "active" : "inactive",
            "at " + t.position,
            t.localScale.x != 1 ? "scale " + t.localScale : null,
            t.rotation.forward.z != 1 ? "facing " + t.rotation.forward : null,
            text == null ? null : "text \"" + text.text + "\" " + Alpha(text.color.a),
            image == null ? null : "sprite " + (image.sprite == null ? "none" : image.sprite.name) + " " + Alpha(image.color.a),
            group == null ? null : Alpha(group.alpha),
            sound == null ? null : sound.isPlaying ? "sound played" : "sound not played",
            animator == null ? null : "animator " + (animator.enabled ? "on" : "off") + (animator.state == null ? "" : ", state " + animator.state) + string.Concat(animator.bools.Select(b => ", " + b.Key + " " + b.Value)),
            animation?.clip == null ? null : "playing " + animation.clip,
            collider == null ? null : "collider " + (collider.enabled ? "on" : "off"),
            mover == null ? null : "splineMove " + (mover.enabled ? "on" : "off")
        };
        return o.name + ": " + string.Join(", ", seen.Where(s => s != null));
    }
}
