/*
 * Holds shared game progress in static fields: comb and honey counts, hives cleared and whether
 * hornets may spawn. gameManager points at the scene instance for its lists and coroutines. Start
 * copies the inspector lists ccc and hhh into the static combs and honey lists and zeroes the
 * counters, so it must run before any Add or Remove call. Each count doubles as an icon index: the
 * nth item collected lights icon n-1. Update mirrors the counts into inspector fields and unlocks
 * the story dialogue once honey reaches four.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class scr_gameManager : MonoBehaviour
{
    public List<GameObject> timelines = new List<GameObject>();
    public List<GameObject> dialogueTriggers = new List<GameObject>();
    public List<GameObject> storyDialogueTriggers = new List<GameObject>();

    public static scr_gameManager gameManager;

    public GameObject getSound;

    public static int combCollected;
    public static int honeyCollected;

    public static List<GameObject> combs;
    public static List<GameObject> honey;

    public List<GameObject> ccc;
    public List<GameObject> hhh;

    public int collectedCombs;
    public int collectedHoney;

    public static int hivesCleared;

    public GameObject gateDialogue;


    public static bool canSpawnHornets;

    //hornet spawns
    public List<GameObject> hornets1;
    public List<GameObject> hornets2;
    public List<GameObject> hornets3;

    private void Start()
    {
        gameManager = GameObject.Find("gameManager").GetComponent<scr_gameManager>();
        combs = ccc;
        honey = hhh;
        // Static fields outlive scene loads, so they are zeroed here to restart progress when
        // RestartGame reloads the scene.
        combCollected = honeyCollected = hivesCleared = 0;
    }
    void Update()
    {
        collectedCombs = combCollected;
        collectedHoney = honeyCollected;

        // Runs every frame while honey is exactly 4, re-enabling the story triggers and hiding
        // gateDialogue each time.
        if (collectedHoney == 4)
        {
            foreach (GameObject stDialogue in storyDialogueTriggers)
            {
                stDialogue.SetActive(true);
            }
            gateDialogue.SetActive(false);
        }
        
    }

    public static void AddComb()
    {
        combCollected++;
        // E.g. the first comb makes combCollected 1 and shows combs[0].
        combs[combCollected - 1].SetActive(true);
    }
    public static void RemoveComb()
    {
        // Hides the icon for the current count before decrementing; e.g. at 2 it hides combs[1]
        // and leaves 1.
        combs[combCollected - 1].SetActive(false);
        combCollected--;
    }

    public static void AddHoney()
    {
        honeyCollected++;
        honey[honeyCollected - 1].SetActive(true);

        gameManager.Sound();
    }
    public static void RemoveHoney()
    {
        honey[honeyCollected - 1].SetActive(false);
        honeyCollected--;
    }

    public static void ShowCloseup()
    {
        // Shows the close-up for the current count, then counts this hive, capped at 5.
        gameManager.timelines[hivesCleared].SetActive(true);
        if (hivesCleared < 5)
        {
            hivesCleared++;
        }
    }

    public void SpawnHornets()
    {
        // Spawns the wave matching hives cleared; at 0, 4 or 5 cleared nothing spawns.
        if (hivesCleared == 1)
        {
            foreach (GameObject hornets in gameManager.hornets1)
            {
                hornets.SetActive(true);
            }
        }
        else if (hivesCleared == 2)
        {
            foreach (GameObject hornets in gameManager.hornets2)
            {
                hornets.SetActive(true);
            }
        }
        else if (hivesCleared == 3)
        {
            foreach (GameObject hornets in gameManager.hornets3)
            {
                hornets.SetActive(true);
            }
        }
    }

    public void Sound()
    {
        StartCoroutine(PlaySound());

    }
    /// <summary>
    /// Switches getSound on for half a second and then off again.
    /// </summary>
    public IEnumerator PlaySound()
    {
        getSound.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        getSound.SetActive(false);
    }

    public void RestartGame()
    {
        // Reloads hornetLevel by name; the new manager's Start then zeroes the static counters.
        SceneManager.LoadScene("hornetLevel");
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    public void GoToSite()
    {
        Application.OpenURL("http://game-site.example/");
    }
}
