using UnityEngine;

public class ChangeSceneMenu : MonoBehaviour
{

    // Start is called before the first frame update

    public GameObject button;
    public int fase;
    bool start;
    float t;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Once OnClick has run, fase becomes 1 after two seconds and 2 after three.
        if (start)
        {

            t += Time.deltaTime;
            if (t >= 3f)
            {

                fase = 2;

            }
            else if (t >= 2f)
            {

                fase = 1;

            }


        }


    }



    /// <summary>
    /// Removing the button keeps it from being clicked twice.
    /// </summary>
    public void OnClick()
    {
        Destroy(button);
        start = true;


    }



}
