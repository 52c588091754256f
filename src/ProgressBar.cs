/*
 * Each physics step stores the character's x distance since Awake as a fraction of the generator's
 * TotalArea: 95.5 of 191 gives 0.5. The value is not clamped, so it passes 1 beyond the end.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    private ObstacleGenerator obstacleGenerator;
    private CharacterController characterController;

    private Vector3 initialPosition;
    private Vector3 finalPosition;

    [SerializeField] private float progressBar = default;

    private void Awake()
    {
        obstacleGenerator = FindObjectOfType<ObstacleGenerator>();
        characterController = FindObjectOfType<CharacterController>();

        initialPosition = characterController.transform.position;
    }

    private void FixedUpdate()
    {
        progressBar = ((characterController.transform.position.x - initialPosition.x) / obstacleGenerator.TotalArea);
    }
}
