/*
 * Fades one full-screen Image's alpha to 1 for In or 0 for Out inside a coroutine, optionally as a
 * singleton that persists across scenes. In and Out set the shared alphaTarget and state, run the
 * before callbacks, cancel any running fade and start Fading, which runs the completion callbacks
 * and sets state back to None. A call that matches the current state is ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    private static FadeManager instance;
    public static FadeManager Instance => instance;

    [Header("Singleton")]
    [SerializeField] private bool dontDestroyOnLoad = false;

    [Space]
    [SerializeField] private Image image = default;

    [Space]
    [SerializeField] private UnityEvent beforeIn = default;
    [SerializeField] private UnityEvent afterIn = default;
    public UnityEvent BeforeIn => beforeIn;

    [SerializeField] private UnityEvent beforeOut = default;
    public UnityEvent BeforeOut => beforeOut;

    [SerializeField] private UnityEvent afterOut = default;
    public UnityEvent AfterIn => afterIn;
    public UnityEvent AfterOut => afterOut;

    private FadeState state = FadeState.None;
    public FadeState State => state;

    private float time = 0f;
    private float alphaTarget = 0f;

    /// <summary>
    /// The first instance becomes the singleton and later ones destroy their object;
    /// DontDestroyOnLoad needs a root object, so it is unparented first.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            if (dontDestroyOnLoad)
            {
                if (transform.parent != null)
                {
                    transform.SetParent(null);
                }

                DontDestroyOnLoad(gameObject);
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Lerps from the alpha at start to alphaTarget, with time clamped to fadeTime so the factor
    /// reaches exactly 1 and ends the loop; fadeTime 0 jumps to the target at once.
    /// </summary>
    private IEnumerator Fading(float fadeTime, System.Action afterFade, System.Action completedFade)
    {
        // With no image nothing here runs, including both completion callbacks, and state is not
        // reset.
        if (image != null)
        {
            float time = 0f;

            float initialAlpha = image.color.a;

            // If alpha already equals the target, as when In follows a finished In, the loop is
            // skipped and completion runs at once.
            while (image.color.a != alphaTarget)
            {
                image.color = image.color.With(a: Mathf.Lerp(initialAlpha, alphaTarget, fadeTime > 0f ? time / fadeTime : 1f));

                time += Time.deltaTime;
                if (time > fadeTime) time = fadeTime;

                yield return null;
            }

            afterFade?.Invoke();
            completedFade?.Invoke();

            state = FadeState.None;
        }
    }

    public void In(float fadeTime)
    {
        if (state != FadeState.In)
        {
            alphaTarget = 1f;

            state = FadeState.In;

            if (image != null)
            {
                image.gameObject.SetActive(true);
            }

            beforeIn.TryInvoke();

            // Stops a running opposite fade so two coroutines do not both write alpha; the new
            // fade starts from the current alpha, for example 0.4.
            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, null, () => afterIn.TryInvoke()));
        }
    }

    public void In(float fadeTime, System.Action beforeFade = null)
    {
        if (state != FadeState.In)
        {
            alphaTarget = 1f;

            state = FadeState.In;

            if (image != null)
            {
                image.gameObject.SetActive(true);
            }

            beforeFade?.Invoke();
            beforeIn.TryInvoke();

            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, null, () => afterIn.TryInvoke()));
        }
    }

    /// <summary>
    /// afterFade runs when the fade completes, ahead of the afterIn events.
    /// </summary>
    public void In(float fadeTime, System.Action beforeFade = null, System.Action afterFade = null)
    {
        if (state != FadeState.In)
        {
            alphaTarget = 1f;

            state = FadeState.In;

            if (image != null)
            {
                image.gameObject.SetActive(true);
            }

            beforeFade?.Invoke();
            beforeIn.TryInvoke();

            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, afterFade, () => afterIn.TryInvoke()));
        }
    }

    public void Out(float fadeTime)
    {
        if (state != FadeState.Out)
        {
            alphaTarget = 0f;

            state = FadeState.Out;

            beforeOut.TryInvoke();

            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, null, () => 
            {
                // The image is hidden only after reaching alpha 0, and Fading reaches this only
                // when image is set.
                image.gameObject.SetActive(false);
                afterOut.TryInvoke();
            }));
        }
    }

    public void Out(float fadeTime, System.Action beforeFade = null)
    {
        if (state != FadeState.Out)
        {
            alphaTarget = 0f;

            state = FadeState.Out;

            beforeFade?.Invoke();
            beforeOut.TryInvoke();

            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, null, () =>
            {
                image.gameObject.SetActive(false);
                afterOut.TryInvoke();
            }));
        }
    }

    public void Out(float fadeTime, System.Action beforeFade = null, System.Action afterFade = null)
    {
        if (state != FadeState.Out)
        {
            alphaTarget = 0f;

            state = FadeState.Out;

            beforeFade?.Invoke();
            beforeOut.TryInvoke();

            StopAllCoroutines();
            StartCoroutine(Fading(fadeTime, afterFade, () =>
            {
                image.gameObject.SetActive(false);
                afterOut.TryInvoke();
            }));
        }
    }
}
