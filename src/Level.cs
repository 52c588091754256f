/*
 * Load passes the set scene name, delay and activation flag to LevelManager, Active finishes a
 * held-back load, and Quit exits the application.
 */
using UnityEngine;


public class Level : MonoBehaviour
{
    [SerializeField] private string sceneName = default;

    [SerializeField] private float time = 0f;

    [SerializeField] private bool activeAfterLoad;

    public void Load()
    {
        LevelManager.Instance.Load(sceneName, time, activeAfterLoad);
    }

    public void Active()
    {
        LevelManager.Instance.Active();
    }

    public void Quit()
    {
        Application.Quit();
    }
}
