/*
 * While ChangeSceneMenu's phase is 0, shifts this object left by 0.1 each frame, and moves luz1 or
 * luz2 back to x 30, keeping y and z, once it reaches x -20 or less.
 */
using UnityEngine;

public class LightPoste : MonoBehaviour
{

    // Start is called before the first frame update
    public GameObject luz1;
    public GameObject luz2;
    public GameObject gameCntrl;
    public int fase;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The phase is read each frame, so nothing here moves once phase 0 ends.
        fase = gameCntrl.GetComponent<ChangeSceneMenu>().fase;

        if (fase == 0)
        {

            transform.position -= new Vector3(0.1f, 0, 0);

            if (luz1.transform.position.x <= -20)
            {

                luz1.transform.position = new Vector3(30, luz1.transform.position.y, luz1.transform.position.z);


            }

            if (luz2.transform.position.x <= -20)
            {

                luz2.transform.position = new Vector3(30, luz2.transform.position.y, luz2.transform.position.z);

            }
        }


    }
}
