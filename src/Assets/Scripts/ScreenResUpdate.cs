using UnityEngine;

public class ScreenResUpdate : MonoBehaviour
{
	public float m_refreshTime = 1f;
	private int m_frameCounter = 0;
	private float m_timeCounter = 0;
	private float m_lastFramerate = 0;

	private int orig_width;
	private int orig_height;
	private int new_width;
	private int new_height;

	// Use this for initialization
	void Start()
	{
		orig_width = Screen.width;
		orig_height = Screen.height;
		// The reduced size is computed once from the starting resolution and truncated. For
		// example, 1334 * 0.75 = 1000.5 gives 1000.
		new_width = (int)(Screen.width * 0.75f);
		new_height = (int)(Screen.height * 0.75f);
	}
	
	// Update is called once per frame
	void Update()
	{
		// The frame that closes a window is not counted, and the window then restarts from zero.
		if (m_timeCounter < m_refreshTime)
		{
			m_timeCounter += Time.deltaTime;
			m_frameCounter++;
		}
		else
		{
			//This code will break if you set your m_refreshTime to 0, which makes no sense.
			m_lastFramerate = (float)m_frameCounter/m_timeCounter;
			m_frameCounter = 0;
			m_timeCounter = 0.0f;
			
			// Below 20 frames per second over a window, the game switches to 75% size in
			// fullscreen. For example, 18 frames in 1.02 s gives 17.6. Later calls reuse the same
			// size, so it never shrinks further.
			if(m_lastFramerate < 20){
				Screen.SetResolution(new_width,new_height,true);
			}
		}
	}
}
