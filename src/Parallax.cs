/*
 * Each physics step sets this body's x velocity to the followed body's x velocity times
 * velocityMultiplier, reversed: 6 with a multiplier of 0.25 gives -1.5, so the layer moves against
 * the player.
 */
using NaughtyAttributes;
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rigidbody2D = default;

    [SerializeField] private Rigidbody2D rb2dToFollow = default;

    [SerializeField, MinValue(0), MaxValue(1)] private float velocityMultiplier;

    private void Reset()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        rigidbody2D.velocity = rigidbody2D.velocity.With(x: (rb2dToFollow.velocity.x * velocityMultiplier) * -1f);
    }
}
