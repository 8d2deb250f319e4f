/*
 * Makes a duplicate block cycle through g_duplicateQubeMat, one material every
 * m_duplicateChangePeriod seconds, starting at a random index. It swaps to g_cdQubeMat while its
 * QubeObject is in cooldown.
 */
using UnityEngine;

public class DuplicateQubeObject : MonoBehaviour
{
    public float m_duplicateChangePeriod = 0.3f;
    public Material[] g_duplicateQubeMat;
	public Material g_cdQubeMat;
	
    float m_Time = 0.0f;
    int m_duplicateID = 0;

    QubeObject m_qubeObj;
	
	// Use this for initialization
	void Start()
    {
		m_duplicateID = Random.Range(0, BasicGameLogic.TYPES_OF_NORMAL_QUBE);
        m_qubeObj = gameObject.GetComponent<QubeObject>();
	}
	
	// Update is called once per frame
	void FixedUpdate()
    {
		if (m_qubeObj.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
		{
			gameObject.renderer.material = g_cdQubeMat;
			return;
		}
		
        m_Time += Time.deltaTime;
        if (m_Time >= m_duplicateChangePeriod)
        {
            // Wraps modulo TYPES_OF_NORMAL_QUBE, so g_duplicateQubeMat needs at least that many
            // materials.
            m_duplicateID = (1 + m_duplicateID) % BasicGameLogic.TYPES_OF_NORMAL_QUBE;
            gameObject.renderer.material = g_duplicateQubeMat[m_duplicateID];
            m_Time = 0.0f;
        }
		
	}

    /// <summary>
    /// Returns the index of the colour shown right now, which changes as the cycle advances.
    /// </summary>
    public int GetCurDuplicateID()
    {
        return m_duplicateID;
    }
}
