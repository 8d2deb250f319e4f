/*
 * Keeps its GameObject alive across scene loads through DontDestroyOnLoad and has no other
 * behaviour.
 */
using UnityEngine;

public class RCBGFX : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
