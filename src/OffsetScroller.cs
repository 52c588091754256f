/*
 * Scrolls the shared material's main texture vertically over time while keeping the original x
 * offset, and restores the saved offset when disabled.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{
    [SerializeField] private Renderer _renderer = default;

    public float scrollSpeed;
    private Vector2 savedOffset;

    private void Reset()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Start()
    {
        savedOffset = _renderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    void Update()
    {
        // Repeat wraps into 0..1: time 2.5 at speed 0.6 gives 1.5, which becomes 0.5.
        var y = Mathf.Repeat(Time.time * scrollSpeed, 1);

        var OffsetDestination = new Vector2(savedOffset.x, y);

        // sharedMaterial changes every renderer that uses this material.
        _renderer.sharedMaterial.SetTextureOffset("_MainTex", OffsetDestination);
    }

    void OnDisable()
    {
        _renderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
