/*
 * On Start, places _quantity random obstacle prefabs in a row, lays enough ground tiles under
 * them, and adds a trigger gate past the last tile that loads EndScene. ProgressBar divides by
 * TotalArea.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{
    [SerializeField] private CameraFollow cameraFollow;

    [SerializeField] private GameObject[] _obstacles = default;
    [SerializeField] private GameObject[] _parents = default;
    [SerializeField] private GameObject _ground = default;
    [SerializeField] private GameObject _gate = default;

    [Space]
    [SerializeField] private int _quantity = 30;
    [SerializeField] private float _distanceBetweenObstacles = default;

    private const float AREA = 17f;

    /// <summary>
    /// The ground tile count as a float times the 19.2 tile width: 30 obstacles spaced 5 apart give
    /// 19.2 * 169.2 / 17, about 191.
    /// </summary>
    public float TotalArea => 19.2f * ((_quantity * _distanceBetweenObstacles) + 19.2f) / AREA;

    private void Start()
    {
        Generate(_quantity);
    }

    public void Generate(int quantity)
    {
        for (int i = 0; i < quantity; i++)
        {
            try
            {
                // The integer Random.Range excludes its upper bound; obstacles start at x 19.2 and
                // are spaced by _distanceBetweenObstacles.
                Instantiate(_obstacles[Random.Range(0, _obstacles.Length)], new Vector3(19.2f + i * _distanceBetweenObstacles, -0.14f, 0), Quaternion.identity);
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        var quantityFloorNeeded = ((quantity * _distanceBetweenObstacles) + 19.2f) / AREA;
        var lastFloorTransform = default(Transform);

        // The loop runs the count rounded up: 9.95 gives 10 tiles, placed from x 0 to 172.8.
        for (int i = 0; i < quantityFloorNeeded; i++)
        {
            lastFloorTransform = Instantiate(_ground, new Vector3(19.2f * i, 0, 0), Quaternion.identity).transform;
        }

        var gate = new GameObject("Trigger Event");
        // The gate sits 8 past the last tile, for example at 180.8.
        gate.transform.position = gate.transform.position.With(x: lastFloorTransform.position.x + 8f, y: 0, z: 0);
        var collider = gate.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(1, 9);
        collider.isTrigger = true;
        var trigger = gate.AddComponent<TriggerBox2D>();

        trigger.OnEnter.AddListener(() =>
        {
            LevelManager.Instance.Load("EndScene", true);
        });
    }
}
