/*
 * Coroutine helpers for StartCoroutine: Do runs an action at once and then yields one frame, and
 * WaitAndDo runs it after a delay.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoroutineUtils : MonoBehaviour
{
    public static IEnumerator Do(Action action)
    {
        action();
        yield return null;
    }

    //-- Espera um tempo em segundos
    public static IEnumerator WaitAndDo(float seconds, Action action)
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the action back.
        yield return new WaitForSeconds(seconds);
        action();
    }
}
