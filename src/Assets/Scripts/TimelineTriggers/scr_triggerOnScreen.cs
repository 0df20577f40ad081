/*
 * Counts how long this object's position stays inside the main camera's view. When the count
 * reaches holdGazeTime seconds, it starts Trigger and resets the count. A hornet object plays its
 * director and marks itself activated, so it fires only once. Any other object asks the game
 * manager to spawn hornets whenever canSpawnHornets allows, and can fire again every holdGazeTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class scr_triggerOnScreen : MonoBehaviour
{
    private float currentGazeTime = 0f;
    public float holdGazeTime = 2f;
    private bool activated;

    public bool isHornet;

    //timeline stuff
    public PlayableDirector playableDirector;
    public PlayableAsset timeline;



    void Start()
    {
        if (GetComponent<PlayableDirector>())
        {
            playableDirector = GetComponent<PlayableDirector>();
        }
    }

    void Update()
    {
        if (Camera.main.enabled)
        {
            Vector3 screenPos = Camera.main.WorldToViewportPoint(gameObject.transform.position);

            // Viewport x and y run from 0 to 1 across the screen, and z > 0 means in front of the
            // camera. E.g. (0.5, 0.5, 10) is centred and counts; leaving the view zeroes the
            // count.
            if (screenPos.z > 0 && screenPos.x > 0 && screenPos.x < 1 && screenPos.y > 0 && screenPos.y < 1)
            {
                currentGazeTime += Time.deltaTime;
                if (currentGazeTime >= holdGazeTime)
                {

                    currentGazeTime = 0f;
                    if (!activated)
                    {
                        StartCoroutine(Trigger());
                    }
                }
            }
            else
            {
                currentGazeTime = 0f;
            }
        }


    }

    IEnumerator Trigger()
    {
        if (isHornet)
        {
            playableDirector.Play();
            activated = true;
            yield return new WaitForSeconds((float)playableDirector.duration);
        }
        else
        {
            if (scr_gameManager.canSpawnHornets)
            {
                scr_gameManager.gameManager.SpawnHornets();
            }

        }



    }
}
