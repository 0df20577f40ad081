// The start: loads hornetLevel, as Unity would, and plays it from typed commands, one a line; after each
// it prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

// With the invariant culture, the positions below print with a dot as the decimal point on any
// machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
HornetLevel.Load();
Console.WriteLine("hornetLevel. Commands: left, right, up or down SECONDS; space; wait SECONDS; restart; quit; site.");
// This first snapshot is taken after loading, so each report lists only what its command changed.
Dictionary<string, bool> before = Shown();
string line;
// The loop ends at end of input, when ReadLine gives null, or once Application.Quit has set
// Host.quit.
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    if (!HornetLevel.Command(line))
    {
        Console.WriteLine("unknown command: " + line);
        // An unknown command prints no state and leaves the snapshot as it was.
        continue;
    }
    GameObject player = GameObject.FindGameObjectWithTag("Player");
    Vector3 p = player.transform.position;
    Vector3 c = Camera.main.transform.position;
    string walking = player.GetComponent<Animator>().GetBool("isWalking") ? "walking" : "standing";
    string facing = player.GetComponent<SpriteRenderer>().flipX ? "left" : "right";
    Console.WriteLine($"player ({p.x:0.00}, {p.y:0.00}) {walking}, facing {facing}; camera ({c.x:0}, {c.y:0})");
    GameObject textBox = GameObject.Find("textBox");
    GameObject arrow = GameObject.Find("arrow");
    if (textBox)
    {
        // The arrow is shown as on or off by its Image's enabled flag, and nothing is printed
        // while the arrow object is hidden.
        string blink = arrow ? (arrow.GetComponent<Image>().enabled ? " [arrow on]" : " [arrow off]") : "";
        Console.WriteLine($"text: \"{textBox.GetComponent<TextMeshProUGUI>().text}\"{blink}");
    }
    Dictionary<string, bool> now = Shown();
    // A name missing from the last snapshot counts as false, so a newly made shown object is
    // listed as shown. The lookup then groups the changes by their new state.
    ILookup<bool, string> changed = now.Where(o => before.GetValueOrDefault(o.Key) != o.Value).ToLookup(o => o.Value, o => o.Key);
    Print("shown", changed[true]);
    Print("hidden", changed[false]);
    before = now;
    // This lists each director in the Playing state, then the clip of each AudioSource that is
    // still playing.
    Print("playing", Host.objects.Where(o => o.GetComponent<PlayableDirector>()?.state == PlayState.Playing).Select(o => o.name)
        .Concat(Host.objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a && a.isPlaying).Select(a => "clip " + a.clip.name)));
    Print("bees", GameObject.FindGameObjectsWithTag("bee").Select(b => $"{b.name} ({b.transform.position.x:0}, {b.transform.position.y:0}) facing {(b.transform.localScale.x < 0f ? "left" : "right")}"));
}
Console.WriteLine(Host.quit ? "The game has quit." : "End of input.");

static Dictionary<string, bool> Shown()
{
    // Keys are object names, so two objects with the same name would make ToDictionary throw.
    return Host.objects.ToDictionary(o => o.name, o => o.activeInHierarchy);
}

static void Print(string label, IEnumerable<string> items)
{
    if (items.Any())
    {
        Console.WriteLine(label + ": " + string.Join(", ", items));
    }
}
