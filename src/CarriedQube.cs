/*
 * Moves stacked blocks along with a launched block and decides, column by column, what happens to
 * each block it reaches. While enabled, Update walks up the grid column above this block. Resting
 * cooldown blocks join the carried group. Dropped or idle blocks are scored while the launcher
 * still has power, and are picked up otherwise. Another launching block triggers a combo.
 * LateUpdate scores this block and removes it from the launcher's carried list once it passes the
 * score line. SetLaunchingQube must be called before Enable, since LateUpdate uses the launcher
 * reference without checking it.
 */
using UnityEngine;

public class CarriedQube : MonoBehaviour
{
	//---------------------------------------
	// private properties
	//---------------------------------------
	QubeObject m_launchingQubeObj;	// 发射方块的参考
	QubeObject m_qubeObject;		// 自己的QubeObject
	GameObject m_scoreLineObj;		// 得分线
	bool m_bEnable;					// 是否允许检测得分
	
	//---------------------------------------
	// unity interface
	//---------------------------------------
	void Awake()
	{
		m_launchingQubeObj = null;
		m_bEnable		   = false;
	}

	// Use this for initialization
	void Start()
	{
		// Cached in Start, so the score line plane must already exist by the time Start runs.
		m_qubeObject  = gameObject.GetComponent<QubeObject>();
		m_scoreLineObj = BasicGameLogic.GetScoreLinePlane();
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_bEnable == true )
		{
			if( m_launchingQubeObj == null )
			{
				return;
			}
			
			LaunchingQube launchingQubeCS = m_launchingQubeObj.GetComponent<LaunchingQube>();
			if( launchingQubeCS == null )
			{
				return;
			}
			
			float fPower = launchingQubeCS.GetCurrentLaunchingSpeed();
			
			// A lower y index is the cell above, so y_idx - 1 is the block directly on top. The
			// loop keeps decrementing until the grid returns null or a carried block is met.
			int x_idx = m_qubeObject.m_qubeTableInfo.x_idx;
			int y_idx = m_qubeObject.m_qubeTableInfo.y_idx - 1;
			
			QubeObject upperQube = BasicGameLogic.GetQubeByIndex( x_idx, y_idx );
			while( upperQube != null )
			{
				// Each branch first checks contact: this block's top edge (y + 30) has reached the
				// other block's bottom edge (y - 30), meaning their centres are at most 60 apart.
				if( upperQube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN )
				{
					// 高度相等
					if( gameObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= upperQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE )
					{
						upperQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;
						upperQube.GetComponent<CarriedQube>().SetLaunchingQube( m_launchingQubeObj );
						upperQube.EnableCQComponent();
						launchingQubeCS.InsertCarrideQube( upperQube );

						// Snaps the block to sit exactly 60 units above this one so the carried
						// stack stays aligned.
						float toOffsetY = gameObject.transform.position.y + BasicGameLogic.QUBE_SIZE;
						Vector3 oldPos  = upperQube.transform.position;
						oldPos.y 		= toOffsetY;
						upperQube.transform.position = oldPos;
					}
				}
				else if( upperQube.m_qubeStatus == QubeObject.QubeStatus.DROP ||
				    	 upperQube.m_qubeStatus == QubeObject.QubeStatus.IDLE )
				{
					// 高度相等
					if( gameObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= upperQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE )
					{
						// With power left, the block is scored instead of carried and each score
						// uses up power. At zero power it is picked up like a cooldown block and
						// given cooldown properties.
						if( fPower > 0 )
						{
							upperQube.Score();
							
							launchingQubeCS.DecreasePower();
						}
						else
						{
							upperQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;
							upperQube.GetComponent<CarriedQube>().SetLaunchingQube( m_launchingQubeObj );
							upperQube.EnableCQComponent();
							upperQube.SetCoolDownQubeProp();
							launchingQubeCS.InsertCarrideQube( upperQube );
							
							float toOffsetY = gameObject.transform.position.y + BasicGameLogic.QUBE_SIZE;
							Vector3 oldPos  = upperQube.transform.position;
							oldPos.y 		= toOffsetY;
							upperQube.transform.position = oldPos;
						}
					}
				}
				else if( upperQube.m_qubeStatus == QubeObject.QubeStatus.LAUNCHING )
				{
					// 高度相等
					if( gameObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= upperQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE )
					{
						if( fPower > 0 )
						{
							// Combo
							launchingQubeCS.Combo( upperQube );
						}
					}
				}
				else if( upperQube.m_qubeStatus == QubeObject.QubeStatus.CARRIED )
				{
					// The walk stops at the first carried block, leaving everything above it
					// untouched in this frame.
					break;
				}
				
				upperQube = BasicGameLogic.GetQubeByIndex( x_idx, --y_idx );
			}
		}
	}

	void LateUpdate()
	{
		if( m_bEnable == true )
		{
			// The block leaves the launcher's carried list before Score runs, so the launcher
			// stops tracking a block that has already scored.
			if( gameObject.transform.position.y > m_scoreLineObj.transform.position.y )
			{
				m_launchingQubeObj.GetComponent<LaunchingQube>().RemoveCarriedQube(m_qubeObject);
				
				m_qubeObject.Score();
			}
		}
	}
	//---------------------------------------
	// public interface 
	//---------------------------------------
	public void Enable()
	{
		m_bEnable = true;
	}

	public void Disable()
	{
		m_bEnable = false;
	}

	public void SetLaunchingQube( QubeObject launchingQubeObj )
	{
		m_launchingQubeObj = launchingQubeObj;
	}

	public QubeObject GetLaunchingQube()
	{
		return m_launchingQubeObj;
	}
}
