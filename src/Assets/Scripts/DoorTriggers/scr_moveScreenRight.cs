/*
 * On collision with a Player-tagged object, moves the player 6 units right and the main camera 15
 * units right, stepping the view to the area on the right.
 */
using UnityEngine;

public class scr_moveScreenRight : MonoBehaviour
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
            collision.gameObject.transform.position = new Vector3(collision.gameObject.transform.position.x + 6, collision.gameObject.transform.position.y, collision.gameObject.transform.position.z);
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x + 15, mainCamera.transform.position.y, mainCamera.transform.position.z);
        }
    }
}
