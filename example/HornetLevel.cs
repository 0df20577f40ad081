// Builds the scene "hornetLevel" in code, as Unity would load its scene file, and runs the typed commands.
// An object is a box with a position and a size. Rooms A (0, 0), B (15, 0) and C (0, 15); the bees fly
// far off, in the pixel units of Unity's UI canvas.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class HornetLevel
{
    /// <summary>
    /// Talk and Use read these static fields while wiring each character, so Build must create them
    /// before its first Talk or Use call. Loading the scene again overwrites them with the new
    /// objects.
    /// </summary>
    private static GameObject canWalk;
    private static GameObject textBox;
    private static TextMeshProUGUI infoText;
    private static GameObject arrow;

    /// <summary>
    /// Build is registered first because SceneManager.LoadScene clears every object and physics
    /// pair and then calls Host.scenes[name]. Without the entry, that lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Load()
    {
        Host.scenes["hornetLevel"] = Build;
        SceneManager.LoadScene("hornetLevel");
    }

    // Runs one command: left, right, up or down SECONDS, space, wait SECONDS, restart, quit or site.
    public static bool Command(string line)
    {
        // Empty entries are dropped, so "  left   2 " gives the two words "left" and "2".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0f;
        // A command is timed only when it has exactly two words and the second parses as a
        // non-negative invariant-culture float. "wait 0.5" gives 0.5, while "wait -1" or "wait
        // 1,5" leave timed false.
        bool timed = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f;
        // GameObject.Find sees only active objects, so every command, movement included, needs the
        // active gameManager that Build makes.
        scr_gameManager manager = GameObject.Find("gameManager").GetComponent<scr_gameManager>();
        // The key is the single word itself, "word SECONDS" for a valid timed command, or ""
        // otherwise. So "wait 2" becomes "wait SECONDS", while "space 2" and a bare "left" both
        // fall to default.
        switch (words.Length == 1 ? words[0] : timed ? words[0] + " SECONDS" : "")
        {
            case "left SECONDS":
            case "right SECONDS":
                Hold("Horizontal", words[0] == "left" ? -1f : 1f, seconds);
                break;
            case "up SECONDS":
            case "down SECONDS":
                Hold("Vertical", words[0] == "down" ? -1f : 1f, seconds);
                break;
            case "wait SECONDS":
                Host.Run(seconds);
                break;
            case "space":
                Host.Press(KeyCode.Space);
                // Press only queues the key, and the next frame turns it into a key-down for that
                // one frame. The 0.2 s run (10 frames of 0.02 s) then lets the scripts react.
                Host.Run(0.2f);
                break;
            case "restart":
                manager.RestartGame();
                break;
            case "quit":
                manager.QuitGame();
                break;
            case "site":
                manager.GoToSite();
                break;
            default:
                // An unknown or malformed command runs no frames and returns false, so the caller
                // can report it.
                return false;
        }
        return true;
    }

    /// <summary>
    /// The axis is zeroed after the run so input never carries into the next command. Host.Run
    /// rounds seconds to whole 0.02 s frames, so "left 1" is 50 frames.
    /// </summary>
    private static void Hold(string axis, float value, float seconds)
    {
        Host.axes[axis] = value;
        Host.Run(seconds);
        Host.axes[axis] = 0f;
    }

    private static void Build()
    {
        // canWalk comes first because Talk hands it to every talker as walkToggleObject.
        canWalk = new GameObject("canWalk");
        GameObject camera = Box("Main Camera", 0f, 0f);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The text box starts hidden, and GameObject.Find skips inactive objects, so Program
        // reports its text only while something has shown it.
        textBox = Box("textBox", 0f, -4f, false);
        infoText = textBox.AddComponent<TextMeshProUGUI>();
        arrow = Box("arrow", 0f, -4f, false);
        arrow.AddComponent<Image>();
        arrow.AddComponent<scr_arrowBlink>();

        // The player's box is solid (trigger false). Its Rigidbody2D is what lets Physics2D report
        // its overlaps with bodiless boxes such as doors and signs.
        GameObject player = Box("player", 0f, 0f, true, 1f, false);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<scr_characterController>().endingTrigger = Box("ending", 0f, 0f, false);

        scr_gameManager manager = new GameObject("gameManager").AddComponent<scr_gameManager>();
        manager.getSound = Box("getSound", 0f, 0f, false);
        manager.ccc = new List<GameObject>();
        manager.hhh = new List<GameObject>();
        // Each wave holds one hidden hornet at x 23, with waves 1, 2 and 3 at y 0, -1.5 and 1.5.
        manager.hornets1 = Hornets(1, 0f);
        manager.hornets2 = Hornets(2, -1.5f);
        manager.hornets3 = Hornets(3, 1.5f);

        // Room A: the start, with the sign, the music zone, the house, the gate and two talkers.
        Box("doorRight", 5f, 0f, true, 1.5f, false).AddComponent<scr_moveScreenRight>();
        // Doors and the sign have solid boxes, so touching the solid player gives them OnCollision
        // messages. The music zone, talkers and usable objects are triggers and get OnTrigger
        // messages.
        Box("doorUp", 0f, 4f, true, 1.5f, false).AddComponent<scr_moveScreenUp>();
        scr_contactText sign = Box("sign", -3f, 0f, true, 1f, false).AddComponent<scr_contactText>();
        sign.infoText = infoText;
        sign.textBox = textBox;
        sign.text = "East: the hives. North: the meadow.";
        scr_disableMusic musicZone = Box("musicZone", -6f, 0f, true, 1.5f).AddComponent<scr_disableMusic>();
        musicZone.objectsToDeactivate = new List<GameObject> { Box("music", 0f, 0f) };
        Use("house", 3f, -3f, "Press Space to make honey.").isHouse = true;
        // Having no size, the gate has no collider and is never touched. Its open and closed
        // objects share its spot, with only the closed one shown.
        scr_gate gate = Box("gate", -6f, -3f).AddComponent<scr_gate>();
        gate.objectsToActivate = new List<GameObject> { Box("gateOpen", -6f, -3f, false) };
        gate.objectsToDeactivate = new List<GameObject> { Box("gateClosed", -6f, -3f) };
        manager.gateDialogue = Talk("gateDialogue", -3f, -3f, true, "The gate opens for 3 honey.").gameObject;
        manager.storyDialogueTriggers.Add(Talk("story1", -3f, 3f, false, "Four honey! The hive is saved.").gameObject);
        manager.storyDialogueTriggers.Add(Talk("story2", 0f, -3f, false, "The hornets will not come back.").gameObject);
        Talk("beekeeper", -6f, 3f, true, "Hello, little one.", "The hives east are full of honeycomb.");
        // The queen gets two lines and two one-second clips; her key starts hidden and her crown
        // shown.
        scr_interact queen = Talk("queen", 3f, 3f, true, "I am the queen.", "Take this key.");
        queen.activator = true;
        queen.objectsToEnable.Add(Box("key", 3f, 2f, false));
        queen.objectsToDisable.Add(Box("crown", 3f, 4f));

        // Room B: four hives, each with its close-up timeline, its dialogue box and a hint; the hornet wave.
        Box("doorLeft", 8f, 0f, true, 1.5f, false).AddComponent<scr_moveScreenLeft>();
        // Hive n stands at x 9 + 3n, so at 12, 15, 18 and 21 on y 3, with its hint 6 units below.
        for (int n = 1; n <= 4; n++)
        {
            scr_interaction hive = Use("hive" + n, 9f + 3f * n, 3f, "Press Space to take the honeycomb.");
            hive.isHive = hive.hasDialogue = hive.playSound = true;
            hive.dialogueBox = Talk("hiveDialogue" + n, 0f, 0f, false, "Honeycomb!", "The hornets heard that.").gameObject;
            GameObject closeup = Box("closeup" + n, 15f, 0f, false);
            // The close-up plays on awake, so its 2 s timeline starts the first time its hidden
            // object is shown. Hive n's close-up, hint, comb and honey all sit at index n - 1 of
            // the manager's lists.
            hive.timeline = Director(closeup, true);
            manager.timelines.Add(closeup);
            manager.dialogueTriggers.Add(Talk("hint" + n, 9f + 3f * n, -3f, false, n + " of 4 hives cleared.").gameObject);
            manager.ccc.Add(Box("comb" + n, 0f, 0f, false));
            manager.hhh.Add(Box("honey" + n, 0f, 0f, false));
        }
        Box("hornetWave", 15f, -4.5f).AddComponent<scr_triggerOnScreen>();

        // Room C: the meadow, with a cutscene zone, the hornet cutscene and the flowers that wake the bees.
        Box("doorDown", 0f, 9f, true, 1.5f, false).AddComponent<scr_moveScreenDown>();
        // This is a 2-unit trigger whose director does not play on awake, so it waits for an
        // explicit Play.
        GameObject zone = Box("cutsceneZone", 3f, 13f, true, 2f);
        Director(zone, false);
        scr_interact cutscene = zone.AddComponent<scr_interact>();
        cutscene.cutscene = true;
        cutscene.objectsToEnable.Add(Box("bridge", 3f, 16f, false));
        cutscene.objectsToDisable.Add(Box("rubble", 3f, 16f));
        GameObject hornetCutscene = Box("hornetCutscene", -5f, 17f);
        Director(hornetCutscene, false);
        hornetCutscene.AddComponent<scr_triggerOnScreen>().isHornet = true;
        // The bees are children of the hidden beeBox, and activeInHierarchy checks the parent. So
        // they stay inactive until the flowers show beeBox.
        GameObject beeBox = Box("beeBox", 10000f, 0f, false);
        scr_interaction flowers = Use("flowers", -3f, 12f, "Press Space to shake the flowers.");
        flowers.objectsToActivate.Add(beeBox);
        flowers.objectsToDeactivate.Add(Box("flowerBuds", -3f, 12f));
        for (int n = 1; n <= 3; n++)
        {
            GameObject bee = new GameObject("bee" + n) { tag = "bee" };
            // Adding a RectTransform replaces the Transform, so the position lands on the new one:
            // bee1, bee2 and bee3 start at x 10000, 10100 and 10200.
            bee.AddComponent<RectTransform>().position = new Vector3(9900f + 100f * n, 0f, 0f);
            bee.transform.parent = beeBox.transform;
            bee.AddComponent<BoxCollider2D>().size = new Vector2(40f, 40f);
            bee.AddComponent<Rigidbody2D>();
            bee.AddComponent<scr_beeMovement>();
        }
        // The walls leave the bees 1200 by 800 units, from (9400, -400) to (10600, 400).
        float[] wallX = { 8400f, 11600f, 10000f, 10000f };
        float[] wallY = { 0f, 0f, 1400f, -1400f };
        for (int n = 0; n < 4; n++)
        {
            Box("wall" + n, wallX[n], wallY[n], true, 2000f, false).tag = "wall";
        }
    }

    // An object at (x, y); with a size, a square box collider, a trigger unless said otherwise.
    private static GameObject Box(string name, float x, float y, bool active = true, float size = 0f, bool trigger = true)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0f);
        if (size > 0f)
        {
            BoxCollider2D box = o.AddComponent<BoxCollider2D>();
            box.size = new Vector2(size, size);
            box.isTrigger = trigger;
        }
        o.SetActive(active);
        return o;
    }

    // A character that talks: its lines, and a one-second clip for each.
    private static scr_interact Talk(string name, float x, float y, bool active, params string[] lines)
    {
        GameObject o = Box(name, x, y, active, 2f);
        scr_interact talk = o.AddComponent<scr_interact>();
        talk.infoText = infoText;
        talk.textbox = textBox;
        talk.arrow = arrow;
        talk.walkToggleObject = canWalk;
        talk.dialogue.AddRange(lines);
        o.AddComponent<AudioSource>();
        for (int i = 0; i < lines.Length; i++)
        {
            talk.audioClips.Add(new AudioClip { name = name + i, length = 1f });
        }
        return talk;
    }

    /// <summary>
    /// Each usable object gets a 1.5-unit trigger and fresh lists, so Build can add to them, as it
    /// does for the flowers.
    /// </summary>
    private static scr_interaction Use(string name, float x, float y, string text)
    {
        scr_interaction use = Box(name, x, y, true, 1.5f).AddComponent<scr_interaction>();
        use.infoText = infoText;
        use.textBox = textBox;
        use.text = text;
        use.objectsToActivate = new List<GameObject>();
        use.objectsToDeactivate = new List<GameObject>();
        return use;
    }

    /// <summary>
    /// The asset takes the object's name and lasts 2 s; without playOnAwake, the director plays
    /// only when Play is called.
    /// </summary>
    private static PlayableDirector Director(GameObject o, bool playOnAwake)
    {
        PlayableDirector director = o.AddComponent<PlayableDirector>();
        director.playableAsset = new PlayableAsset { name = o.name, duration = 2d };
        director.playOnAwake = playOnAwake;
        return director;
    }

    /// <summary>
    /// Each hornet has a 1-unit trigger box and the Hornet tag, and starts hidden.
    /// </summary>
    private static List<GameObject> Hornets(int wave, float y)
    {
        GameObject hornet = Box("hornet" + wave, 23f, y, false, 1f);
        hornet.tag = "Hornet";
        return new List<GameObject> { hornet };
    }
}
