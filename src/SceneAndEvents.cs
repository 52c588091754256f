/*
 * One LevelManager scene entry: the name to load, plus events fired before loading starts and
 * after it finishes. Both events are created here, so they start out non-null.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SceneAndEvents
{
    [SerializeField] private string name = default;
    public string Name => name;

    [Header("Especific Events")]
    [SerializeField] private UnityEvent beforeSceneLoading = new UnityEvent();
    public UnityEvent BeforeSceneLoading => beforeSceneLoading;
    [SerializeField] private UnityEvent afterSceneLoading = new UnityEvent();
    public UnityEvent AfterSceneLoading => afterSceneLoading;
}
