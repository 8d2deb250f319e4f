/*
 * Holds prefabs for a power effect and a full-screen power-mode effect and spawns them on request.
 * The object destroys itself on the first frame BasicGameLogic reports game over.
 */
using UnityEngine;

public class PowerQubeObject : MonoBehaviour
{
    public GameObject m_powerEffect;
    public GameObject m_powerModeScreenEffect;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (BasicGameLogic.IsGameOver())
        {
            Destroy(gameObject);
            return;
        }
    }

    public void PowerEffect()
    {
        Instantiate(m_powerEffect, gameObject.transform.position, m_powerEffect.transform.rotation);

    }

    public GameObject PowerModeScreenEffect()
    {
        // Spawns at the prefab's own position and rotation, not at this object, and returns the
        // instance so the caller can keep it.
        return Instantiate(m_powerModeScreenEffect, m_powerModeScreenEffect.transform.position, m_powerModeScreenEffect.transform.rotation) as GameObject;
    }

    public void PauseSFX()
    {
        // Needs an AudioSource on the same object.
        audio.Pause();
    }
}
