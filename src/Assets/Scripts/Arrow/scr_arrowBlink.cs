/*
 * Toggles this object's Image on and off every half second while enabled, with each Blink run
 * starting the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class scr_arrowBlink : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Blink());
    }
    private IEnumerator Blink()
    {

        yield return new WaitForSeconds(0.5f);

        GetComponent<Image>().enabled = !GetComponent<Image>().enabled;
        StartCoroutine(Blink());
    }
}
