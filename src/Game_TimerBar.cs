/*
 * Pulses the timer bar colour, in INFINITY mode only: during rocket high it ping-pongs between the
 * two rocket colours at speed 5, otherwise between Normal and Flash at a speed that follows rocket
 * energy.
 */
using UnityEngine;

public class Game_TimerBar : MonoBehaviour {
	public exSprite Bar;
	public Color Normal;
	public Color Flash;
	public Color RocketHighColor;
	public Color RocketHighColor2;
	
	public float Switch;
	public float period = 1.0f;
	public float Speed = 3;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY)
		{
			if(BasicGameLogic.inRocketHigh)
			{
				Speed = 5;
				Switch = Mathf.PingPong(Time.time * Speed, 1.0f);
				Bar.color = Color.Lerp(RocketHighColor2, RocketHighColor, Switch);
			}
			else
			{
				// Speed is 3 times rocketHighEnergy over infiniteLevelGap*rocketHighLevel, so
				// energy equal to half that product gives 1.5 and a faster pulse as energy grows.
				Speed = 3*(BasicGameLogic.rocketHighEnergy/(BasicGameLogic.infiniteLevelGap * BasicGameLogic.rocketHighLevel));
				Switch = Mathf.PingPong(Time.time * Speed, 1.0f);
				Bar.color = Color.Lerp(Normal, Flash, Switch);	
			}
		}
	}
}
