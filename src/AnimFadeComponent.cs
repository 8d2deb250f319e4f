/*
 * Gives every child renderer one shared starting material, which SetFragMatByID can swap for a
 * fragment material by ID. It then fades all their alpha to zero over the length of the object's
 * animation clip and destroys the object.
 */
using UnityEngine;

public class AnimFadeComponent : MonoBehaviour {

	private float mf_clipLen;
	private float mf_lifeDuration;

	public Material[] g_FragQubeMat;
	public Material g_cdQubeMat; 
	private Component[] m_meshRenderers;
	// Use this for initialization
	void Awake () {
		m_meshRenderers = gameObject.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < m_meshRenderers.Length; i++) {
			m_meshRenderers [i].gameObject.renderer.material = g_cdQubeMat;
		}
	}
	void Start () {
		// Needs an Animation with a clip; the clip's length is the lifetime.
		mf_clipLen = animation.clip.length;
		mf_lifeDuration = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		mf_lifeDuration += Time.deltaTime;
		if(mf_lifeDuration >= mf_clipLen)
		{
			Destroy(gameObject);
		}
		
		foreach (Renderer rend in m_meshRenderers){
			
			Color color = rend.material.color;
			color.a = 1.0f - mf_lifeDuration/mf_clipLen;
			rend.material.color = color;
		}
	}
	public void SetFragMatByID(int qubeID){
	
		for (int i = 0; i < m_meshRenderers.Length; i++) {
			// qubeID must index g_FragQubeMat.
			m_meshRenderers [i].gameObject.renderer.material = g_FragQubeMat [qubeID];
		}
	}

}
