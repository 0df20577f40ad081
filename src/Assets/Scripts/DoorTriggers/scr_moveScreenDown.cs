/*
 * On collision with a Player-tagged object, moves the player 8 units down and the main camera 15
 * units down, stepping the view to the area below.
 */
using UnityEngine;

public class scr_moveScreenDown : MonoBehaviour
{
    private Camera mainCamera;

    void Start()
    {
        mainCamera = Camera.main;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.transform.position = new Vector3(collision.gameObject.transform.position.x, collision.gameObject.transform.position.y - 8, collision.gameObject.transform.position.z);
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 15, mainCamera.transform.position.z);
        }
    }
}
