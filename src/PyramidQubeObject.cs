/*
 * Spawns the launch effect twice for a pyramid block, 50 units to each side along x. The copies
 * are turned -90 and 90 degrees about y, so they face opposite ways.
 */
using UnityEngine;

public class PyramidQubeObject : MonoBehaviour
{
    public GameObject m_launchEffect;

    // Use this for initialization
    void Start()
    {
    }

    public void LaunchEffect()
    {
        //x축기준 
        Vector3 CenterPos;
        Quaternion EffRotate;

        CenterPos =  gameObject.transform.position;
        CenterPos.x -= 50;
        EffRotate = Quaternion.Euler(0, -90, 0);

        Instantiate(m_launchEffect, CenterPos, EffRotate);

        CenterPos = gameObject.transform.position;
        CenterPos.x += 50;
        EffRotate = Quaternion.Euler(0, 90, 0);

        Instantiate(m_launchEffect, CenterPos, EffRotate);
    }
}
