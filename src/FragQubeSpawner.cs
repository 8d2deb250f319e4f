/*
 * Spawns shard effect prefabs at this object's position, and destroys the spawner itself once
 * destoryTime seconds have passed; inside FixedUpdate, Time.deltaTime gives the fixed timestep.
 */
using UnityEngine;

public class FragQubeSpawner : MonoBehaviour {

	public GameObject[] fragQubePerfab;
	public GameObject cdFragQubePerfab;
	public float destoryTime = 3.0f; // use if need destory
	float m_Time;
	
	// Use this for initialization
	void Start () {
		m_Time = 0.0f;
	}
	
	void FixedUpdate () {
		m_Time += Time.deltaTime;
		if(m_Time >= destoryTime)
		{
			Destroy(gameObject);
		}
	}
	
	public void SpawnerQubeFragEffect(int id)
	{
		// id indexes fragQubePerfab directly, so it must lie within the array's bounds; the copy
		// keeps the prefab's own rotation.
		Instantiate(fragQubePerfab[id], gameObject.transform.position, fragQubePerfab[id].transform.rotation);
	}
	
	public void SpawnerCDQubeFragEffect()
	{
		Instantiate(cdFragQubePerfab, gameObject.transform.position, cdFragQubePerfab.transform.rotation);
	}
}
