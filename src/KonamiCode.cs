/*
 * Watches the keyboard for a typed word and invokes a UnityEvent when its letters arrive in order.
 * Each frame, every KeyCode pressed that frame is reduced to the first letter of its lowered name
 * and passed to Unlock. ListShuffleExtension adds an in-place shuffle for lists.
 */
using System;
using System.Collections.Generic;
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class KonamiCode : MonoBehaviour
{
    private int _currentPos = 0;

    public string code = "difficile";
    public UnityEvent action;

    void Awake()
    {
        // Lowered once so it can match the lowered key letters.
        code = code.ToLower();
    }

    void Update()
    {
        foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(keyCode))
            {
                Unlock(keyCode.ToString().ToLower()[0]);
            }
        }
    }

    void Unlock(char incomingKey)
    {
        if (incomingKey == code[_currentPos])
        {
            _currentPos++;
            // True once every letter matched: with a 9-letter code, the ninth match leaves
            // _currentPos at 9, and 10 > 9 fires the action and starts over.
            if (_currentPos + 1 > code.Length)
            {
                action.Invoke();
                _currentPos = 0;
            }
        }
        else
        {
            // A wrong key starts again, after the first letter when it is that letter.
            _currentPos = incomingKey == code[0] ? 1 : 0;
        }
    }
}

public static class ListShuffleExtension
{
    static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher–Yates: walks n down from the end and swaps each position with a random index in 0..n,
    /// so each order is equally likely. One Random serves all calls.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
