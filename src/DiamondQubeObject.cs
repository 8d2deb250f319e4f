/*
 * Makes a diamond block cycle its colour through g_diamondQubeMat, one material every
 * m_diamondChangePeriod seconds from a random start. It shows g_cdQubeMat while the block's
 * QubeObject is cooling down.
 */
using UnityEngine;

public class DiamondQubeObject : MonoBehaviour
{
    public float m_diamondChangePeriod = 0.3f;
    public Material[] g_diamondQubeMat;
	public Material g_cdQubeMat;
	
    float m_Time = 0.0f;
    int m_diamondID = 0;

    QubeObject m_qubeObj;
	
	// Use this for initialization
	void Start()
    {
		m_diamondID = Random.Range(0, BasicGameLogic.TYPES_OF_NORMAL_QUBE);
        m_qubeObj = gameObject.GetComponent<QubeObject>();
	}
	
	// Update is called once per frame
	void FixedUpdate()
    {
		// Cooldown returns before the timer advances, so the cycle resumes at the same index
		// afterwards.
		if (m_qubeObj.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
		{
			gameObject.renderer.material = g_cdQubeMat;
			return;
		}
		
        m_Time += Time.deltaTime;
        if (m_Time >= m_diamondChangePeriod)
        {
            // Wraps at TYPES_OF_NORMAL_QUBE, so with five types the index goes from 4 back to 0.
            // The material array needs at least that many entries.
            m_diamondID = (1 + m_diamondID) % BasicGameLogic.TYPES_OF_NORMAL_QUBE;
            gameObject.renderer.material = g_diamondQubeMat[m_diamondID];
            m_Time = 0.0f;
        }
		
	}

    public int GetCurDiamondID()
    {
        return m_diamondID;
    }
}
