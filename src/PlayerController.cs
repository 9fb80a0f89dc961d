/*
 * Moves the player with physics forces from input each fixed step. It adds horizontal force while
 * speed is under maxSpeed, upward force while Jump is held on ground, and a Throw animation
 * trigger on Fire1. Ground is tracked as a set of objects first touched from above, added on
 * collision enter and removed on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb;

    public float movementScale = 50;
    public float jumpScale = 150;
    public float maxSpeed = 5;

    private readonly HashSet<GameObject> grounds = new HashSet<GameObject>();
    private bool is_on_ground => grounds.Count > 0;
    private bool facingRight = true;

    public Animator animator;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        float horizontalSpeed = Input.GetAxis("Horizontal");
        animator.SetFloat("Speed", Mathf.Abs(horizontalSpeed));

        // flip character model depending on move direction
        if (horizontalSpeed < 0 && facingRight)
        {
            Flip();
        }
        else if (horizontalSpeed > 0 && !facingRight)
        {
            Flip();
        }

        // The cap is on total speed, so falling fast also blocks horizontal force. For example, at
        // maxSpeed 5 a velocity of (0, -6) allows no steering.
        if (rb.velocity.magnitude < maxSpeed)
        {
            Vector2 movement = new Vector2(horizontalSpeed, 0);
            rb.AddForce(movementScale * movement);
        }

        // Force is added on every fixed step the button is held while grounded, not once per
        // press.
        if (Input.GetButton("Jump") && is_on_ground)
        {
            Vector2 jump = new Vector2(0, jumpScale);
            rb.AddForce(jump);
        }

        if (Input.GetButton("Fire1"))
        {
            animator.SetTrigger("Throw");
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;
        transform.Rotate(0, 180, 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (CollisionIsWithGround(collision))
        {
            grounds.Add(collision.gameObject);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        // Contacts that have already separated may be absent when this runs, so the objects entered
        // as ground tell whether the player is still on one.
        grounds.Remove(collision.gameObject);
    }

    private bool CollisionIsWithGround(Collision2D collision)
    {
        bool result = false;
        foreach (var contact in collision.contacts)
        {
            // A contact counts as ground when it lies below the body's position, for example
            // contact y 1.2 against body y 1.5.
            if ((contact.point - rb.position).y < 0)
            {
                result = true;
            }
        }

        return result;
    }

}
