/*
 * Moves an enabled block down every frame and settles it in the grid column it falls through.
 * Speed starts at m_fDropSpeed, grows in country-competition mode by curDropSpeed times itself,
 * and is multiplied by the speed-up value while speed-up is active. For example, 300 with
 * curDropSpeed 0.5 gives 450, and a speed-up value of 2 makes that 900 units per second. On
 * reaching y_target the block either stops there or claims a lower grid slot and keeps falling.
 */
using UnityEngine;

public class DropQube : MonoBehaviour
{
	const int NUM_OF_ROW = 14;
	const int topCubeY = 510;
	const int buttomCubeY = -270;
	
	public float		m_fDropSpeed;
	public AudioClip	stopDropSFX;
	
	bool				m_bEnable;
	QubeObject			qube = null;
	
	float				m_fSpeedUpValue;
	
	// Use this for initialization
	void Awake()
	{
		m_bEnable = false;
		// Read once here, so later changes to the speed-up value do not reach this block.
		m_fSpeedUpValue = BasicGameLogic.GetSpeedUpValue();
	}
	void Start()
	{
		qube = gameObject.GetComponent<QubeObject>();
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (m_bEnable)
		{
			float fDropSpeed = m_fDropSpeed;
			if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
			{
				fDropSpeed += BasicGameLogic.curDropSpeed * m_fDropSpeed;
			}
			
			if (BasicGameLogic.IsSpeedUp())
                fDropSpeed *= m_fSpeedUpValue;

			this.transform.Translate(0f, -fDropSpeed * Time.deltaTime, 0f);
			
			if(this.transform.position.y <= qube.m_qubeTableInfo.y_target)
			{
				//	check previous qube
				int x_idx = qube.m_qubeTableInfo.x_idx;
				int y_idx = qube.m_qubeTableInfo.y_idx;
				int check_idx = y_idx;
				
				// Each empty cell below lowers the target by one 60-unit row. From y_idx 5, with
				// cells 6 and 7 empty and cell 8 filled, the target drops 120 and check_idx ends
				// at 7.
				if(qube.m_qubeTableInfo.y_target > buttomCubeY)
				{
					//	get next stop ypos
					while(BasicGameLogic.GetQubeByIndex(x_idx, check_idx+1) == null)
					{
						//	stop at the bottom row
						if(check_idx >= NUM_OF_ROW - 1)
						{
							check_idx = 13; // max
							qube.m_qubeTableInfo.y_target = buttomCubeY;
							break;
						}
						
						qube.m_qubeTableInfo.y_target -= BasicGameLogic.QUBE_SIZE;
						check_idx ++;
					}
					
					
					// No empty cell below means the block has landed, so it is snapped exactly
					// onto the target before StopDrop.
					if(check_idx == y_idx) // drop over?
					{
						Vector3 temp = this.transform.position;
						temp.y = qube.m_qubeTableInfo.y_target;
						this.transform.position = temp;
						
                        qube.StopDrop();
						SoundSystem.PlaySFX(stopDropSFX);
					}
					else // can more drop?
					{
						// The slot is moved in the table, and the block keeps falling toward the
						// lowered target on later frames.
						BasicGameLogic.SetQubeTableByIdx(null, x_idx, y_idx);
						BasicGameLogic.SetQubeTableByIdx(qube, x_idx, check_idx);
						qube.m_qubeTableInfo.y_idx = check_idx;
					}
				}
				else // <= -270
				{
					// At or below the bottom row there is nothing left to check, so the block
					// stops at once.
					Vector3 temp = this.transform.position;
					temp.y = qube.m_qubeTableInfo.y_target;
					this.transform.position = temp;
						
                    qube.StopDrop();
					SoundSystem.PlaySFX(stopDropSFX);
				}
			}
		}
    }

	public bool IsEnabled()
	{
		return m_bEnable;
	}
	
	public void Enable()
	{
		m_bEnable = true;
	}
	
	public void Disable()
	{
		m_bEnable = false;
	}
}
