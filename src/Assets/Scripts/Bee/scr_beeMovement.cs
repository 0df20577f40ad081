/*
 * Launches this bee in a random direction at a fixed speed, lets it pass through other tagged
 * bees, faces its sprite along its horizontal motion, and reflects it off walls. Update records
 * the velocity every frame so Bounce reflects the velocity from before the wall contact rather
 * than the one after it.
 */
using System.Collections.Generic;
using UnityEngine;


public class scr_beeMovement : MonoBehaviour
{
    public float speed = 750f;

    private List<GameObject> bees = new List<GameObject>();
    private Rigidbody2D rb;
    private Vector3 lastFrameVelocity;

    void OnEnable()
    {

        rb = GetComponent<Rigidbody2D>();
        // Both components are drawn from -1 to 1 and then normalized, so the starting speed equals
        // speed whatever the direction.
        rb.velocity = RandomVector(-1, 1).normalized * speed;

        bees.AddRange(GameObject.FindGameObjectsWithTag("bee"));
        foreach (GameObject bee in bees)
        {
            Physics2D.IgnoreCollision(bee.GetComponent<BoxCollider2D>(), GetComponent<BoxCollider2D>());
        }
    }

    Vector2 RandomVector(float min, float max)
    {
        float x = Random.Range(min, max);
        float y = Random.Range(min, max);
        return new Vector2(x, y);
    }
    void Update()
    {
        lastFrameVelocity = rb.velocity;

  
        if (rb.velocity.normalized.x < 0)
        {
            GetComponent<RectTransform>().localScale = new Vector3(-4f, 4f, 4f);
        }
        else
        {
            GetComponent<RectTransform>().localScale = new Vector3(4f, 4f, 4f);
        }
        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "wall")
        {
            Bounce(collision.contacts[0].normal);
        }
    }
    private void Bounce(Vector3 collisionNormal)
    {
        var speed = lastFrameVelocity.magnitude;
        // The magnitude is kept and only the direction is mirrored; e.g. velocity (3,-4) hitting a
        // floor with normal (0,1) becomes (3,4), still at speed 5.
        var direction = Vector2.Reflect(lastFrameVelocity.normalized, collisionNormal);

        rb.velocity = direction * speed;
    }
}
