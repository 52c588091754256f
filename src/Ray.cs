/*
 * Random lightning flash: an idle roll starts a flash that plays the AudioSource, sets the grey
 * level to 1 and fades it to 0.3 in one second.
 */
using UnityEngine;

public class Ray : MonoBehaviour
{
    float cor = 0.3f;
    bool isRaying;
    float t;

    void Start()
    {
    }

    void Update()
    {
        // The colour is set before cor changes, so each update shows one frame later.
        GetComponent<SpriteRenderer>().color = new Color(cor, cor, cor, 1);

        if (!isRaying)
        {
            // The integer Range excludes 690, giving a 1 in 690 chance per frame.
            if (Random.Range(0, 690) == 22)
            {
                isRaying = true;
                GetComponent<AudioSource>().Play();
                cor = 1;
            }
        }
        else
        {
            t += Time.deltaTime;
            // Lerp clamps t at 1, so cor reaches exactly 0.3 and the check below matches.
            cor = Mathf.Lerp(1, 0.3f, t);

            if (cor == 0.3f)
            {
                t = 0;
                isRaying = false;
            }
        }
    }
}
