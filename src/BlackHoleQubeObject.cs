/*
 * Spawns the assigned explosion effect prefab at this object's position and rotation whenever
 * Explosion is called.
 */
using UnityEngine;

public class BlackHoleQubeObject : MonoBehaviour {
	public GameObject m_explosionEff;

	// Use this for initialization
	void Start () {
	}

	public void Explosion() {
		Vector3 pos = this.gameObject.transform.position;
		Instantiate(m_explosionEff, pos, this.gameObject.transform.rotation);
	}
}
