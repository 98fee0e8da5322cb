/*
 * Reads raw axis input every frame, caps the input length at 1 and flips the visual child when the
 * horizontal direction changes. On each physics step it sets the Rigidbody2D velocity and the
 * animator's isRunning flag from that input.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Ссылки")]
    public Transform visualRoot;

    [Header("Настройки движения")]
    public float moveSpeed = 5;

    private Rigidbody2D rb;
    private Vector2 moveInput;
    private Animator anim;
    private bool facingRight = true;

    private void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.interpolation = RigidbodyInterpolation2D.Interpolate;

        if (visualRoot == null)
        {
            Transform v = transform.Find("Visual");
            if (v != null)
                visualRoot = v;
        }
    }

    private void Update()
    {
        moveInput.x = Input.GetAxisRaw("Horizontal");
        moveInput.y = Input.GetAxisRaw("Vertical");

        // Diagonal input (1,1) has a length of about 1.41 and is scaled to 1, so diagonal speed
        // matches straight speed.
        if (moveInput.magnitude > 1f)
            moveInput.Normalize();

        // facingRight tracks the current facing, so Flip runs only on a change. A zero X keeps the
        // last facing.
        if (moveInput.x > 0f && !facingRight)
        {
            Flip();
        }
        else if (moveInput.x < 0f && facingRight)
        {
            Flip();
        }
    }

    private void FixedUpdate()
    {
        // Velocity is overwritten on every physics step, so other forces on this body do not last.
        rb.linearVelocity = moveInput * moveSpeed;

        if (moveInput.magnitude == 0f)
        {
            anim.SetBool("isRunning", false);
            
        }
        else
        {
            anim.SetBool("isRunning", true);
           
        }
    }
    private void Flip()
    {
        facingRight = !facingRight;

        Vector3 scale = visualRoot.localScale;
            // Flip negates the current sign, so the facing is correct only if the visual starts
            // facing right, matching facingRight's initial true.
            scale.x *= -1f;
            visualRoot.localScale = scale;
        
    }

    
}
