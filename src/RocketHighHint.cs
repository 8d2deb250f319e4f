/*
 * The hint font of the Infinity game. ShowWave shows the coming wave (the rocket high level) for
 * m_waveShowTime; StartRocketHigh shows the rocket high with its score rate until EndRocketHigh.
 */
using UnityEngine;
using System.Collections;

public class RocketHighHint : MonoBehaviour {
	public float m_waveShowTime = 2.0f;

	private exSpriteFont m_font;

	void Awake () {
		m_font = GetComponent<exSpriteFont>();
		m_font.enabled = false;
	}

	// Use this for initialization
	void Start () {
	}

	public IEnumerator ShowWave() {
		m_font.text = "WAVE " + BasicGameLogic.getRocketHighLevel();
		m_font.enabled = true;
		yield return new WaitForSeconds(m_waveShowTime);
		if(!BasicGameLogic.inRocketHigh) m_font.enabled = false;
	}

	public void StartRocketHigh(float scoreRate) {
		m_font.text = "ROCKET HIGH x" + scoreRate.ToString("0.0");
		m_font.enabled = true;
	}

	public void EndRocketHigh() {
		m_font.enabled = false;
	}
}
