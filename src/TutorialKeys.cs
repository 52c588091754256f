using UnityEngine;

public class TutorialKeys : MonoBehaviour
{
    static bool enabled = true;

    public void SetActive (bool active)
    {
        Debug.Log(active && enabled);
        gameObject.SetActive(active && enabled);

        if (active && enabled)
        {
            PauseManager.Instance.Pause();
        }

        enabled = false;
    }
}
