/*
 * Runs a conversation in a trigger zone. While the player stands in the zone, each Space press
 * advances the index i, and OnTriggerStay2D shows dialogue[i], loads the matching clip and plays
 * it. Entering the zone opens the text box and arrow and hides walkToggleObject; Reset undoes all
 * three. The trigger coroutine runs when an activator zone reads past its last line, or on contact
 * for a zone with no lines. It waits for the clip or cutscene, applies the enable and disable
 * lists, and marks the zone activated. Leaving the zone rewinds i to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using TMPro;

public class scr_interact : MonoBehaviour
{
    public TextMeshProUGUI infoText;
    public GameObject textbox;
    public GameObject arrow;

    private int i;
    public List<string> dialogue = new List<string>();
    public List<AudioClip> audioClips = new List<AudioClip>();
    private AudioSource audioSource;
    private bool canPlayAudio = true;
    private PlayableDirector timeline;


    private bool activated;
    public bool cutscene;

    public bool activator;

    private GameObject player;

    public GameObject walkToggleObject;

    public List<GameObject> objectsToEnable = new List<GameObject>();
    public List<GameObject> objectsToDisable = new List<GameObject>();

    void Start()
    {
        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();
        }

        if (GetComponent<PlayableDirector>())
        {
            timeline = GetComponent<PlayableDirector>();
        }

        player = GameObject.FindGameObjectWithTag("Player");

    }

    private bool inTrigger;
    private void Update()
    {
        if (inTrigger)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // canStep lets i advance at most once per 0.1 seconds through dialogueStep.
                // Setting canPlayAudio lets the new line's clip play.
                if (canStep)
                {
                    StartCoroutine(dialogueStep());
                    canPlayAudio = true;
                }
            }
        }

    }
    private void playDialogue()
    {
        // Clips pair with lines by index. Past the last clip, the previously assigned clip stays
        // on the source.
        if (audioClips.Count > i)
        {
            audioSource.clip = audioClips[i];
        }

        // This check runs before the clamp below, which pulls i back under dialogue.Count in the
        // same call and would otherwise keep the trigger from ever seeing the overrun.
        if (!activated)
        {
            if(activator)
            {
                if(i >= dialogue.Count)
                {
                    StartCoroutine(trigger());
                }
            }
        }

        if (i == dialogue.Count - 1)
        {
            arrow.SetActive(false);
        }

        // Past the end, a normal zone settles on its last line. A cutscene zone sets i to Count,
        // so dialogue[i] is no longer written. Either way the box closes and the clip is not
        // replayed.
        if (i > dialogue.Count - 1)
        {
            if (cutscene == false)
            {
                i = dialogue.Count - 1;
            }
            else
            {
                i = dialogue.Count;
            }
            Reset();
            canPlayAudio = false;
        }
    }

    private bool canStep = true;

    /// <summary>
    /// Only zones with a text field open the box, and only until the zone has been activated.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (infoText != null)
        {
            if (!activated)
            {
                textbox.SetActive(true);
                arrow.SetActive(true);
                walkToggleObject.SetActive(false);
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            inTrigger = true;
            // A zone with no lines skips the conversation and goes straight to the trigger
            // sequence.
            if (dialogue.Count > 0)
            {
                playDialogue();
            }
            else
            {
                StartCoroutine(trigger());
            }

            if (infoText != null)
            {
                if (!activated && i < dialogue.Count)
                {
                    infoText.text = dialogue[i];
                }
            }

            // audioBuffer plays after 0.1 s and then clears canPlayAudio, so each line's clip
            // plays once until the next Space press sets the flag again.
            if (GetComponent<AudioSource>() && audioClips.Count > 0)
            {
                if (canPlayAudio)
                {
                    if (!audioSource.isPlaying)
                    {
                        StartCoroutine(audioBuffer());
                    }

                }
            }
        }

    }

    /// <summary>
    /// Any collider leaving closes the box and rewinds to the first line, so re-entering restarts
    /// the conversation.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        Reset();

        i = 0;
        canPlayAudio = true;
        inTrigger = false;
    }

    void Reset()
    {
        if (infoText != null)
        {
            textbox.SetActive(false);
            arrow.SetActive(false); 
            walkToggleObject.SetActive(true);
            infoText.text = "";
        }
    }

    IEnumerator audioBuffer()
    {
        yield return new WaitForSeconds(0.1f);
        audioSource.Play();
        canPlayAudio = false;
    }

    /// <summary>
    /// Starts the trigger sequence directly, without going through the dialogue path.
    /// </summary>
    public void StartTrigger()
    {

        StartCoroutine(trigger());
    }
    /// <summary>
    /// Closes the box first. It then waits for the current clip's length if there is one, or plays
    /// the timeline and waits its duration for an unactivated cutscene zone. After that it applies
    /// both lists and marks the zone activated, which stops dialogue text from being shown.
    /// </summary>
    IEnumerator trigger()
    {
        Reset();
        if (audioSource && audioSource.clip)
        {
            yield return new WaitForSeconds(audioSource.clip.length);
        }
        else if (timeline && timeline.playableAsset != null)
        {
            if(!activated)
            {
                if(cutscene)
                {
                    timeline.Play();
                    yield return new WaitForSeconds((float)timeline.duration);
                }
    
            }

        }

        foreach (GameObject enableObject in objectsToEnable)
        {
            enableObject.SetActive(true);
        }
        foreach (GameObject disableObject in objectsToDisable)
        {
            disableObject.SetActive(false);
        }
        activated = true;
        // The character controller recomputes canWalk from its toggle object on its next Update,
        // so this only holds if that object is active.
        scr_characterController.canWalk = true;

        i = 0;
    }

    /// <summary>
    /// Advances one line and blocks further steps for 0.1 seconds.
    /// </summary>
    IEnumerator dialogueStep()
    {
        canStep = false;
        i++;
        yield return new WaitForSeconds(0.1f);
        canStep = true;
    }
}
