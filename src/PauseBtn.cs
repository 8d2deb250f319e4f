/*
 * Toggles pause from a single button. Once BasicGameLogic reports the game ready, a mouse press is
 * raycast from uiCamera. If the hit collider has a PauseBtn, that button's Touched flips
 * BasicGameLogic's pause flag, shows or hides the pause menu, swaps the on and off sprites and
 * plays the press sound. Nothing happens after game over.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    private static GameObject m_pauseOn;
    private static GameObject m_pauseOff;

    // Use this for initialization
    void Start()
    {
        // The button starts out showing the off sprite.
        m_pauseOn = GameObject.Find("pauseOn_ex2D");
        m_pauseOn.renderer.enabled = false;

        m_pauseOff = GameObject.Find("pauseOff_ex2D");
        m_pauseOff.renderer.enabled = true;
    }

    void Update()
    {
        if (!BasicGameLogic.IsGameReady())
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;

            if (Physics.Raycast(mouseRay, out hitInfo))
            {
                PauseBtn btn = hitInfo.collider.GetComponent<PauseBtn>();

                if (btn)
                {
                    // Touched is called on the button that was hit, which may be a different
                    // instance from this one.
                    btn.Touched();
                }
            }
        }
    }

    public void Touched()
    {
        //btn set
        if (BasicGameLogic.IsGameOver())
            return;

        // On and Off only change sprites; the pause state itself lives in BasicGameLogic and is
        // read back here to choose the direction.
        if (!BasicGameLogic.IsPauseGame())
        {
            On();
            BasicGameLogic.SetPause(true);
            BasicGameLogic.ShowPauseMenu();
        }
        else
        {
            Off();
            BasicGameLogic.SetPause(false);
            BasicGameLogic.HidePauseMenu();
        }

        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_pauseOn.renderer.enabled = true;
        m_pauseOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_pauseOn.renderer.enabled = false;
        m_pauseOff.renderer.enabled = true;
    }
}
