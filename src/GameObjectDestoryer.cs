using UnityEngine;

public class GameObjectDestoryer : MonoBehaviour 
{

    // How long before this object is destroyed
    public float DestoryTimer = 5.0f;

	// Use this for initialization
    void Start() 
	{
        // Destroy this object after DestoryTimer seconds
        Destroy(gameObject, DestoryTimer);
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
