/*
 * Reveals a text one word per frame, writing the growing string into m_text while holding the
 * given content's rect at the size it had at the start, and calls onComplete after the last word.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextFadeIn : MonoBehaviour
{
    public Text m_text;

    private string m_show;

    private string[] m_wordArray;

    private float m_fade = 0.01f;
    private float m_colorFloat = 0.1f;
    private int m_colorInt;

    private int m_counter;

    private Transform content;
    private Vector2 fullContentSize;

    public void StartTextFadeIn(Text content, Action onComplete)
    {
        this.content = content.transform;
        fullContentSize = content.GetComponent<RectTransform>().sizeDelta;
        // Words are split on single spaces, and each is shown with a trailing space.
        m_wordArray = content.text.Split(' ');
        StartCoroutine(FadeInRoutine(onComplete));
    }

    private IEnumerator FadeInRoutine(Action onComplete)
    {
        while (m_counter < m_wordArray.Length)
        {
            m_colorFloat = 0.1f;
            m_colorFloat = 1f;

            // Runs to the last word, so onComplete runs once; a one-word text stops after its word.
            while (m_counter < m_wordArray.Length)
            {
                if (m_colorFloat < 1)
                {
                    m_colorFloat = m_colorFloat + Time.deltaTime / m_fade;
                    m_colorInt = (int) (Mathf.Lerp(0, 1, m_colorFloat) * 255);
                    m_text.text = m_show;
                }
                else
                {
                    // E.g. "Hi there" shows "Hi " on the first frame and "Hi there " on the next.
                    m_show = m_show + m_wordArray[m_counter] + " ";
                    m_text.text = m_show;
                }

                // Restores the starting size after every word so the rect does not grow or shrink
                // with the text.
                content.GetComponent<RectTransform>().sizeDelta = fullContentSize;
                yield return new WaitForEndOfFrame();
                m_counter++;
            }

            onComplete();
        }

        yield return null;
    }

    private void OnDisable()
    {
        // Stopping the coroutine on disable means onComplete never runs for an unfinished reveal.
        StopAllCoroutines();
    }
}
