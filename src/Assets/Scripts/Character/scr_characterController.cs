/*
 * Moves the player from the raw Horizontal and Vertical axes, drives the isWalking flag and sprite
 * flipping on every child Animator and SpriteRenderer, and activates endingTrigger on touching a
 * Hornet-tagged trigger. Movement is gated by the static canWalk, which Update overwrites every
 * frame from whether the scene object named canWalk is active in the hierarchy. Hiding that object
 * therefore freezes the player, and showing it again lets them move. Input is read in Update and
 * applied as velocity in FixedUpdate.
 */
using UnityEngine;

public class scr_characterController : MonoBehaviour
{
    public float runSpeed = 2.5f;

    public static bool canWalk = true;


    private Rigidbody2D rb;
    private float horizontal;
    private float vertical;
    private Animator[] animator;
    private SpriteRenderer[] rend;


    public static GameObject walkToggleObject;

    public GameObject endingTrigger;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        animator = GetComponentsInChildren<Animator>();
        rend = GetComponentsInChildren<SpriteRenderer>();

        walkToggleObject = GameObject.Find("canWalk");

    }
    private void Update()
    {
        if (canWalk)
        {
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");

            foreach (Animator anim in animator)
            {
                if (rb.velocity.magnitude > 0)
                {
                    anim.SetBool("isWalking", true);
                }
                else
                {
                    anim.SetBool("isWalking", false);
                }
            }

            foreach (SpriteRenderer spriteRenderer in rend)
            {
                // With zero horizontal velocity neither branch runs, so the sprite keeps facing
                // its last direction.
                if (rb.velocity.normalized.x < 0)
                {
                    spriteRenderer.flipX = true;
                }
                if (rb.velocity.normalized.x > 0)
                {
                    spriteRenderer.flipX = false;
                }

            }
        }
        else
        {
            foreach (Animator anim in animator)
            {
                anim.SetBool("isWalking", false);
            }
        }

        // Because this runs every frame, any value other scripts write to canWalk lasts only until
        // the next Update.
        if (walkToggleObject.activeInHierarchy)
        {
            canWalk = true;
        }
        else
        {
            canWalk = false;
        }

       

    }

    private void FixedUpdate()
    {
        if (canWalk)
        {
            // Axes are not normalized, so a diagonal with both axes at 1 moves at about 1.41 × 2.5
            // ≈ 3.54 units per second.
            rb.velocity = new Vector2(horizontal * runSpeed, vertical * runSpeed);
        }
        else
        {
            rb.velocity = new Vector2(0f, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Hornet")
        {
            Debug.Log("triggered");
            endingTrigger.SetActive(true);
        }
    }
}
