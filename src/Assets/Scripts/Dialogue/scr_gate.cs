/*
 * Every frame, once the shared honey count reaches honeyRequired, enables objectsToActivate and
 * disables objectsToDeactivate; nothing here ever reverses that.
 */
using System.Collections.Generic;
using UnityEngine;

public class scr_gate : MonoBehaviour
{
    public int honeyRequired = 3;
    public List<GameObject> objectsToActivate;
    public List<GameObject> objectsToDeactivate;

    void Update()
    {
        if (scr_gameManager.honeyCollected >= honeyRequired)
        {
            foreach(GameObject o in objectsToActivate)
            {
                o.SetActive(true);
            }
            foreach(GameObject o in objectsToDeactivate)
            {
                o.SetActive(false);
            }
        }
    }
}
