/*
 * Runs the player: a constant horizontal run, a jump on W and a timed crouch on S. Update only
 * records key presses, and FixedUpdate consumes them once, applies the jump force or the crouch,
 * checks the ground and ceiling trigger boxes to end those states, then sets horizontal velocity.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour
{
    internal enum Scene { First, Second }

    [SerializeField] private SpriteRenderer spriteRenderer = default;
    [SerializeField] private Rigidbody2D rigidbody2D = default;
    [SerializeField] private Animator animator = default;

    [Space]
    [SerializeField] private Scene currentScene = default;

    [Header("Values")]
    [SerializeField] private float baseSpeed;
    [SerializeField, MinValue(0), MaxValue(1)] private float crouchSpeedMultiplier;
    [SerializeField] private Collider2D crouchDisableCollider = default;

    [Space]
    [SerializeField, MinValue(0)] private float jumpForce;
    [SerializeField] private Sprite jumpSprite1 = default;
    [SerializeField] private Sprite jumpSprite2 = default;
    [SerializeField] private Sprite jumpSprite3 = default;

    [Space]
    [SerializeField] private TriggerBox2D ceilingCheck = default;

    [SerializeField] private TriggerBox2D groundCheck = default;

    private float _horizontalDirection;

    private bool _isJumping = false;
    private bool _isCrouching = false;

    /// <summary>
    /// Set when a ceiling stopped the timed crouch end, so the crouch has to be ended here once the
    /// ceiling is clear.
    /// </summary>
    private bool cancelCrouch = false;

    // Key presses seen in Update, kept for the next physics step.
    private bool _jumpPressed = false;
    private bool _crouchPressed = false;

    /// <summary>
    /// Editor callback that fills the physics and animator references from this object.
    /// </summary>
    private void Reset()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        // Keys are ignored while the game is paused at timeScale 0, so a press made during a pause
        // does not fire after resuming.
        if (Time.timeScale == 0f)
            return;

        if (Input.GetKeyDown(KeyCode.W))
            _jumpPressed = true;
        if (Input.GetKeyDown(KeyCode.S))
            _crouchPressed = true;
    }

    private void FixedUpdate()
    {
        var movingSpeed = baseSpeed;

        if (_jumpPressed)
        {
            // A press made in mid-air is dropped, not kept for the landing.
            _jumpPressed = false;

            if (_isJumping == false)
            {
                rigidbody2D.velocity = rigidbody2D.velocity.With(y: 0f);
                rigidbody2D.AddForce(new Vector2(0, jumpForce));

                _isJumping = true;
                // Without clearing, the ground object still listed from before take-off would end
                // the jump in the landing check below within this same step.
                groundCheck.TriggeredObjects.Clear();

                animator.SetBool("Crouch", false);
                animator.SetBool("Walk", false);
                animator.SetTrigger("Jump");

                Debug.Log("Pulou");
            }
        }
        if (_crouchPressed)
        {
            _crouchPressed = false;

            if (_isCrouching == false && _isJumping == false)
            {
                _isCrouching = true;
                crouchDisableCollider.enabled = false;

                animator.SetBool("Crouch", true);
                animator.SetBool("Walk", false);

                // StopAllCoroutines further down cancels this pending crouch end when a ceiling is
                // overhead.
                StartCoroutine(CoroutineUtils.WaitAndDo(1f, () =>
                {
                    _isCrouching = false;
                    crouchDisableCollider.enabled = true;

                    animator.SetBool("Crouch", false);
                    animator.SetBool("Walk", true);
                }));
            }
        }

        if (_isJumping)
        {
            // Find returns the first matching object or null, and a non-null Unity object counts
            // as true.
            if (groundCheck.TriggeredObjects.Find(obj => obj.layer == LayerMask.NameToLayer("Ground")))
            {
                _isJumping = false;

                animator.SetBool("Walk", true);

                Debug.Log("Pode pular novamente.");
            }
        }
        else
        {
            if (_isCrouching)
            {
                if (ceilingCheck.TriggeredObjects.Find(obj => obj.layer == LayerMask.NameToLayer("Ceil")))
                {
                    // The player stays crouched under the ceiling, and cancelCrouch hands the end
                    // of the crouch to the branch below.
                    StopAllCoroutines();

                    if (cancelCrouch == false)
                        cancelCrouch = true;
                }
                else
                {
                    if (cancelCrouch)
                    {
                        _isCrouching = false;
                        cancelCrouch = false;
                        crouchDisableCollider.enabled = true;

                        animator.SetBool("Crouch", false);
                        animator.SetBool("Walk", true);
                    }
                }

                movingSpeed *= crouchSpeedMultiplier;
            }
        }

        // Speed is scaled by fixedDeltaTime: baseSpeed 300 with a 0.02 step gives x velocity 6, or
        // 3 while crouched with a multiplier of 0.5.
        rigidbody2D.velocity = rigidbody2D.velocity.With(x: movingSpeed * Time.fixedDeltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Death"))
        {
            SceneManager.LoadScene("Scene_1");
        }
    }
}
