/*
 * The buy / restore button of the store. It starts dimmed; Lighten shows it at full colour once a
 * product has been selected.
 */
using UnityEngine;

public class iap_BuyRestoreBtn : MonoBehaviour {

	private static GameObject m_buyRestore;

	private Color m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	private Color m_validColor = new Color(1, 1, 1, 1);

	void Awake () {
		m_buyRestore = GameObject.Find("restore_buyBtn_ex2D");
	}

	// Use this for initialization
	void Start () {
		m_buyRestore.GetComponent<exSprite>().color = m_invalidColor;
	}

	public void Lighten() {
		m_buyRestore.GetComponent<exSprite>().color = m_validColor;
	}
}
