/*
 * Fades the object's material alpha from 1 to 0 over m_fadeTime seconds, then destroys the object.
 */
using UnityEngine;

public class AlphaFadeByTime : MonoBehaviour {

	public float m_fadeTime = 0.25f;
	private float m_Time;
	// Use this for initialization
	void Start () 
	{
		m_Time = 0f;
	}
	void Update ()
	{

		if(BasicGameLogic.IsGameOver()==true){
			m_Time+= Time.fixedDeltaTime;
		}else{
			m_Time+= Time.deltaTime;
		}
	
		if(m_Time >= m_fadeTime)
		{
			Destroy(gameObject);
		}else{
			Color color = gameObject.renderer.material.color;
			// With m_fadeTime 0.25 and m_Time 0.1, alpha is 0.6.
			color.a = 1.0f -m_Time/m_fadeTime;
			gameObject.renderer.material.color = color;
		}
	}
}
