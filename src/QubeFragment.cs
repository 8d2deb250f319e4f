/*
 * Fades its exSprite from white to clear over one second of game time; Color.Lerp clamps at 1, so
 * it stays clear after that.
 */
using UnityEngine;

public class QubeFragment : MonoBehaviour
{
    public exSprite ex;
    private float process;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        process += Time.deltaTime;
        ex.color = Color.Lerp(Color.white, Color.clear, process);
    }

}
