/*
 * Shows the tutorial keys and pauses only on the first SetActive(true); the static flag is shared
 * by every instance.
 */
using UnityEngine;

public class TutorialKeys : MonoBehaviour
{
    static bool isFirstTime = true;

    public void SetActive (bool active)
    {
        Debug.Log(active && isFirstTime);
        gameObject.SetActive(active && isFirstTime);

        if (active && isFirstTime)
        {
            PauseManager.Instance.Pause();
        }

        // Any call, even SetActive(false), ends the first time.
        isFirstTime = false;
    }
}
