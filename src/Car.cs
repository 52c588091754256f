/*
 * Drives a car sprite from the phase that ChangeSceneMenu sets: in phase 0 it bobs in place, in
 * phase 1 it releases the dog object, and in phase 2 it moves right while still bobbing.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public int fase;
    public GameObject gameCntrl;
    public GameObject dog;

    int t;

    /// <summary>
    /// Bob step; its sign flips after each step, so the car goes up 0.1 and then back down.
    /// </summary>
    float up = 0.1f;
    bool foi;


    // Update is called once per frame
    void Update()
    {

        fase = gameCntrl.GetComponent<ChangeSceneMenu>().fase;
        // t reaches 20 once every 20 frames after a reset, because the t++ below turns the reset 0
        // into 1.
        if (fase == 0 && t == 20)
        {
            transform.position += new Vector3(0, up, 0);
            t = 0;
            up *= -1;
        }

        if (fase == 2)
        {
            transform.position += new Vector3(0.03f, 0, 0);

            if (t == 20)
            {
                transform.position += new Vector3(0, up, 0);
                t = 0;
                up *= -1;
            }
        }

        if (fase == 1)
        {
            t = 0;
            dog.GetComponent<SpriteRenderer>().sortingOrder = 2;
            dog.transform.position = new Vector3(dog.transform.position.x, -4.25f, dog.transform.position.z);
            // With the dog detached from any parent, moving the car in phase 2 does not move the
            // dog; these steps repeat on every frame of phase 1.
            dog.transform.parent = null;

        }
        t++;



    }

}
