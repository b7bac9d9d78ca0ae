/*
 * Measures the frame rate and shows it. Update counts frames and elapsed time until m_refreshTime
 * has passed, then stores the average frames per second and restarts the count. A separate
 * coroutine copies the latest figure to the text every 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public Text FPSTEXT;
    public float m_refreshTime = 0.5f;
    private int m_frameCounter;
    private float m_timeCounter;
    private float m_lastFramerate;

    void Start()
    {
        StartCoroutine(FPSchecker());
    }

	void Update()
	{
		if (m_timeCounter < m_refreshTime)
		{
			m_timeCounter += Time.deltaTime;
			m_frameCounter++;
		}
		else
		{
			//This code will break if you set your m_refreshTime to 0, which makes no sense.
			m_lastFramerate = m_frameCounter / m_timeCounter;
			m_frameCounter = 0;
			m_timeCounter = 0.0f;
		}
	}
    IEnumerator FPSchecker()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            FPSTEXT.text = m_lastFramerate.ToString("0.0") + " FPS";
        }
    }
}
