/*
 * Flies an energy particle toward the block passed to SetTabbedGameObj and removes it on arrival.
 * Each frame it steps toward the target at m_CollectSpeed plus the highest speed the target's
 * LaunchingQube has reported. It then adds a sideways and an upward offset from the curve angle,
 * which bends the path. It destroys itself within 5 units of the target, when the reported speed
 * turns negative, or when the target no longer exists.
 */
using UnityEngine;

public class EnergyCollectting : MonoBehaviour
{
	public float m_CollectSpeed;
	public float m_CuvDeg;
	QubeObject m_TabbedQubeObj;
	
	bool m_Enable;
	float m_CuvRad;
	
	float m_Sign;
	
	float m_AccSpeed;
	

	// Use this for initialization
	void Awak ()
	{
		m_TabbedQubeObj = null;
		m_Enable = false;
	}
	void Start ()
	{
		m_CuvRad = m_CuvDeg* Mathf.Deg2Rad;
		
		// Range(0,9) gives 0 to 8, and five of those nine values are even, so the curve bends
		// toward +x slightly more often than toward -x.
		int i = Random.Range(0,9) % 2;
		
		if(i==0) {	m_Sign = 1;	} else { m_Sign = -1;	}
		m_AccSpeed = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_Enable)
		{
			if(m_TabbedQubeObj)
			{
					float curSpeed = m_TabbedQubeObj.GetComponent<LaunchingQube>().GetCurrentSpeed();
					// Keeps the peak speed, so the particle never slows down while the block
					// decelerates.
					if(curSpeed > m_AccSpeed)
						m_AccSpeed = curSpeed;
					
					if(curSpeed<0)
					{
						//	a qubeObj has been destroyed
						Destroy(gameObject);
						return;
					}
					
					Vector3 vecTarget = m_TabbedQubeObj.transform.position - gameObject.transform.position;
					vecTarget.Normalize();
					
					if(Vector3.Distance(gameObject.transform.position, m_TabbedQubeObj.transform.position) < 5.0f )
					{
						//	destroy when closed
						Destroy(gameObject);
						return;
					}
	
					//	curved path toward the target
					Vector3 destPos = gameObject.transform.position;
					destPos += (m_CollectSpeed + m_AccSpeed) * vecTarget * Time.deltaTime;
					
					float length = Vector3.Distance(destPos, gameObject.transform.position);
					
					Vector3 newPos = destPos;
					// The offset scales with the step just taken. A combined speed of 200 over
					// 0.02 s is a length of 4, which at 30 degrees adds about ±3.46 on x and 2 on
					// y.
					newPos.x += m_Sign * (length * Mathf.Cos(m_CuvRad));
					newPos.y += length * Mathf.Sin(m_CuvRad);
					
					gameObject.transform.position = newPos;
			}
			else
			{
				Destroy(gameObject);
				return;
			}
		}
	}
	
	public void SetTabbedGameObj(QubeObject qubeObj)
	{
		m_TabbedQubeObj = qubeObj;
		m_Enable = true;
	}
}
