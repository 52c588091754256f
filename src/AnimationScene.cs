/*
 * Loads the scene named Credits when End is called, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimationScene : MonoBehaviour
{
    public void End()
    {
        SceneManager.LoadScene("Credits");
    }
}
