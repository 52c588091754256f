/*
 * Each frame, moves the main camera along x to the player's x plus offset, held between minX and
 * maxX. LateUpdate runs after the frame's movement updates.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform player;
    [SerializeField] private float minX;
    public float maxX;
    [SerializeField] private float offset;

    private Camera mainCamera;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void LateUpdate()
    {
        // Example with minX 0, maxX 50 and offset 2: a player at -5 gives -3, so the camera stays
        // at 0, and a player at 10 puts the camera at 12.
        if (player.position.x + offset < minX)
        {
            mainCamera.transform.position = mainCamera.transform.position.With(x: minX);
        }
        else if (player.position.x + offset > maxX)
        {
            mainCamera.transform.position = mainCamera.transform.position.With(x: maxX);
        }
        else
        {
            mainCamera.transform.position = mainCamera.transform.position.With(x: player.transform.position.x + offset);
        }
    }
}
