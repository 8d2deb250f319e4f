/*
 * Toggles the game's speed-up mode from a button. While the game is ready, a tap that hits any
 * SpeedUpBtn calls Touched, which, unless the game is over, flips BasicGameLogic's speed-up flag,
 * swaps the on and off sprites and plays the press sound. Enable and Disable switch the collider
 * and tint the off sprite normal or greyed.
 */
using UnityEngine;

public class SpeedUpBtn : MonoBehaviour
{
	static GameObject 	m_speedUpOn;
	static GameObject 	m_speedUpOff;
	
	Color				m_invalidColor;
	Color				m_validColor;
	
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	// Use this for initialization
	void Start ()
	{
		m_speedUpOn		= GameObject.Find("speedUpOn_ex2D");
        m_speedUpOn.renderer.enabled = false;
		m_speedUpOff	= GameObject.Find("speedUpOff_ex2D");
        m_speedUpOff.renderer.enabled = true;
		
		// Half-bright, half-transparent tint used on the off sprite while the button is disabled.
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!BasicGameLogic.IsGameReady())
            return;

        if ( Input.GetMouseButtonDown(0) )
		{
            // 建立 UI射線 / Ray
            Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition ); 

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // 取出 物件上的 SpeedUpBtn script
                var ui_script = hit.collider.GetComponent< SpeedUpBtn >();

                // 如果是 目標 物件，執行動作
                if (ui_script)
                {
					// Touched runs on the instance that was hit; the sprite objects are static, so
					// every instance shows the same state.
					ui_script.Touched();
                }
            }
		}
	}
	
	public void Touched()
	{
		if( BasicGameLogic.IsGameOver() )
				return;

		if( !BasicGameLogic.IsSpeedUp() )
		{
			BasicGameLogic.SetSpeedUp( true );
            m_speedUpOn.renderer.enabled = true;
            m_speedUpOff.renderer.enabled = false;
		}
		else
		{
			BasicGameLogic.SetSpeedUp( false ); 
        	m_speedUpOn.renderer.enabled = false;
            m_speedUpOff.renderer.enabled = true;
		}

		SoundSystem.PlaySFX(pressSFX);
	}

    public void Enable()
    {
        gameObject.collider.enabled = true;
		m_speedUpOn.renderer.enabled = false;
        m_speedUpOff.renderer.enabled = true;
		
		// The speed-up flag in BasicGameLogic is left unchanged; only the visuals reset to off.
		m_speedUpOff.GetComponent<exSprite>().color = m_validColor;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;
		m_speedUpOn.renderer.enabled = false;
        m_speedUpOff.renderer.enabled = true;
		
		m_speedUpOff.GetComponent<exSprite>().color = m_invalidColor;
    }
}
