/*
 * When a Player-tagged collider enters this trigger, every object in objectsToDeactivate is
 * switched off.
 */
using System.Collections.Generic;
using UnityEngine;

public class scr_disableMusic : MonoBehaviour
{
    public List<GameObject> objectsToDeactivate;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            foreach (GameObject g in objectsToDeactivate)
            {
                g.SetActive(false);
            }
        }
    }
}
