/*
 * Handles a Space-press interaction in a trigger zone, in one of three modes chosen by flags. A
 * hive hides the text, pauses hornet spawns, applies the lists and shows the next close-up. After
 * the timeline's duration it may open dialogue, grants a comb while fewer than five hives are
 * cleared, re-allows spawns and disables itself. A house trades one comb for one honey, or shows a
 * no-comb line. Any other zone hides the text and applies the lists. canInteract blocks repeated
 * presses, and in house and default modes the short timer clears it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Playables;

public class scr_interaction : MonoBehaviour
{
    public TextMeshProUGUI infoText;
    public GameObject textBox;

  

    public bool hasDialogue;
    public GameObject dialogueBox;
    public string text;

    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;

    public bool isHive;
    public bool isHouse;
    public bool playSound;

    public bool inTrigger;

    public bool canInteract = true;

    public PlayableDirector timeline;

    /// <summary>
    /// The text shows for any entering collider. Space is only honoured once OnTriggerStay2D has
    /// seen a Player-tagged collider.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        textBox.SetActive(true);
        infoText.text = text;
        
    }

    private string noCombText = "I don't have any honeycomb.";



    void Update()
    {
        if(inTrigger)
        {
            if(canInteract)
            {
                if(Input.GetKeyDown(KeyCode.Space))
                {
                    Trigger();
                }
            }

        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            inTrigger = true;
        }
    }

    void Trigger()
    {
        canInteract = false;
     
        if(playSound)
        {
            scr_gameManager.gameManager.Sound();
        }

        if (isHive)
        {
            infoText.text = "";
            textBox.SetActive(false);

            scr_gameManager.canSpawnHornets = false;

            Activate();
          

            // ShowCloseup reads hivesCleared before incrementing it, so the first hive shows
            // timelines[0] and leaves hivesCleared at 1.
            scr_gameManager.ShowCloseup();

            StartCoroutine(WaitForTimeline());
        }else if(isHouse)
        {
            StartCoroutine(timer());
            
            // E.g. with 2 combs and 0 honey this leaves 1 comb and 1 honey, hides combs[1], shows
            // honey[0] and plays the pickup sound.
            if (scr_gameManager.combCollected > 0)
            {
                scr_gameManager.RemoveComb();
                scr_gameManager.AddHoney();
             
            }
            else
            {
                infoText.text = noCombText;
            }
            
        }
        else
        {
            StartCoroutine(timer());
            infoText.text = "";
            textBox.SetActive(false);
            Activate();
        }
        
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        infoText.text = "";
        textBox.SetActive(false);
        inTrigger = false;
    }
    IEnumerator timer()
    {
        yield return new WaitForSeconds(0.01f);
        canInteract = true;
    }
    IEnumerator WaitForTimeline()
    {
        // Waits for the closeup timeline asset's length before rewarding the player.
        yield return new WaitForSeconds((float)timeline.playableAsset.duration);


        if (hasDialogue)
        {
            PlayDialogue();
        }
        
        // ShowCloseup has already counted this hive, so the fifth hive brings the count to 5 and
        // grants no comb.
        if (scr_gameManager.hivesCleared < 5)
        {
            scr_gameManager.AddComb();
            

        }
        scr_gameManager.canSpawnHornets = true;
        gameObject.SetActive(false);
        
    }

    void PlayDialogue()
    {
        dialogueBox.SetActive(true);
        // Places the dialogue box at the player's current position.
        dialogueBox.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;

        // hivesCleared already includes this hive, so the first hive flips dialogueTriggers[0].
        // The trigger's active state is inverted, not just turned on.
        if (scr_gameManager.gameManager.dialogueTriggers[scr_gameManager.hivesCleared - 1].activeInHierarchy)
        {
            scr_gameManager.gameManager.dialogueTriggers[scr_gameManager.hivesCleared - 1].SetActive(false);
        }
        else
        {
            scr_gameManager.gameManager.dialogueTriggers[scr_gameManager.hivesCleared - 1].SetActive(true);
        }
       
       
    }

    void Activate()
    {
        foreach (GameObject activateObject in objectsToActivate)
        {
            activateObject.SetActive(true);
        }
        foreach (GameObject deactivateObject in objectsToDeactivate)
        {
            deactivateObject.SetActive(false);
        }
    }
}
