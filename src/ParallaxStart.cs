/*
 * Scrolls a background layer left while ChangeSceneMenu.fase is 0, and each time it has moved
 * lBack since the last reset it jumps the next of two tiles 2 * lBack ahead, so the tiles
 * leapfrog.
 */
using UnityEngine;

public class ParallaxStart : MonoBehaviour
{
    public int backType;
    public GameObject[] fundos;
    public GameObject gameCntrl;
    public float lBack, fase, startPositionX;
    int i = 0;

    void Start()
    {
        startPositionX = transform.position.x;
    }

    void Update()
    {
        fase = gameCntrl.GetComponent<ChangeSceneMenu>().fase;

        if (fase == 0)
        {
            // The step is per frame, not scaled by deltaTime: backType 1 moves 0.1, backType 2
            // moves 0.01.
            transform.position -= new Vector3(Mathf.Pow(0.1f, backType), 0, 0);

            if (Mathf.Abs(startPositionX - transform.position.x) >= lBack)
            {
                fundos[i].transform.position += new Vector3(2 * lBack, 0, 0);

                i++;
                // i toggles between 0 and 1, so only fundos[0] and fundos[1] are moved.
                if (i == 2)
                {
                    i = 0;
                }

                // The new base is rounded to a whole unit, so the next jump is measured from
                // there.
                startPositionX = Mathf.RoundToInt(transform.position.x);
            }
        }
    }
}
