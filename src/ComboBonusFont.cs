/*
 * Plays the timeout combo-bonus screen as a timed sequence, then counts the bonus into the game
 * score. StartShow begins the sequence. Update reveals the title, the combo count and the score
 * lines at fixed progress marks, with a sound each. It starts the count-up at 2 and closes the
 * timeout menu at 5.
 */
using UnityEngine;

public class ComboBonusFont : MonoBehaviour {

	public exSpriteFont Title;
	public exSpriteFont Times;
	public exSpriteFont score;
	public exSpriteFont scoreN;
	public GameObject ScoreDummy;

	public bool AddingScore;
	public float addScorePassTime;
	public float addScoreTime=1.0f;

	public AudioClip bonus;
	public AudioClip scoreSFX;

	public int ComboScore;
	
	private bool startPhase;
	private bool phase1;
	private bool phase2;
	private bool phase3;
	private bool phase4;
	private bool phase5;
	private bool phase6;
	private float phaseProgress;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startPhase){
			// Advances by the fixed time step once per rendered frame, so the marks are reached
			// after a number of frames times that step, not after wall-clock seconds.
			phaseProgress += Time.fixedDeltaTime;
			
			if(!phase1){
				Title.enabled=true;
				SoundSystem.PlaySFX(bonus);
				Times.text = BasicGameLogic.GetComboTimes().ToString() + " times x " + 25;
				// 25 points per combo: 4 combos show "4 times x 25" and give 100.
				ComboScore = BasicGameLogic.GetComboTimes() * 25;
				 scoreN.text=ComboScore.ToString();
				phase1=true;
			}
			
			if(!phase2&&phaseProgress>=0.5f){
				Times.enabled=true;
				SoundSystem.PlaySFX(bonus);
				phase2=true;
			}

			if(!phase3&&phaseProgress>=1f)
			{
				score.enabled=true;
				scoreN.enabled=true;
				SoundSystem.PlaySFX(bonus);
				phase3=true;
			}
			
			if(!phase4&&phaseProgress>=2f)
			{
				SoundSystem.PlaySFX(scoreSFX);
				AddingScore=true;
				phase4=true;
			}

			ScoreDummy.transform.position=new Vector3(0f,-200f,100f);
			
			if(!phase5&&phaseProgress>=5f){
				SoundSystem.PlaySFX(bonus);
				BasicGameLogic.ShowGameTimeoutMenuEnd();
				phase5=true;
			}
			
		}
		
		
		if(AddingScore){
			addScorePassTime += Time.fixedDeltaTime;
			
			
			
			// ComboScore holds what is left, so each frame takes a growing share of the remainder.
			// With 100 left and addScoreTime 1, a fraction of 0.1 takes 10 and leaves 90. Once the
			// fraction passes 1, Lerp clamps and takes the whole remainder.
			int obtainedScore=(int)Mathf.Lerp(0,ComboScore,addScorePassTime/addScoreTime);
			Debug.Log("AddScore : " + obtainedScore);
			ComboScore-=obtainedScore;
			scoreN.text=ComboScore.ToString();
			
			if(scoreN.text=="1")scoreN.text="0";
			
			if(addScorePassTime/addScoreTime>1f){
				GlobalConfigObject.SetCurScore(BasicGameLogic.GetCurScore());
				AddingScore=false;
			}
			
			
			BasicGameLogic.IncreaseGameScore(obtainedScore);
		}
		
	}
	
	
	public void StartShow(){
		gameObject.SetActive(true);
		BasicGameLogic.ShowGameTimeoutMenu();
		startPhase=true;
	}
	
}
