/*
 * Counts down a time limit set by SetTime and writes minutes, seconds and hundredths to separate
 * digit labels each frame while running. Reaching zero calls the game's stage clear and destroys
 * this object. TimerPause only stops accumulation, so the remaining time is kept.
 */
using UnityEngine;

public class LimitTimer : MonoBehaviour {
	
	public UILabel minLabel;
	public UILabel secLabel1;
	public UILabel secLabel2;
	public UILabel msecLabel1;
	public UILabel msecLabel2;

	private float time		= 0.0f;
	public int minute		= 0;		
	public int second		= 0;
	
	private float deltaTime = 0.0f;		// 제한시간 타이머, 제한시간 경과 시간
	
	public bool isTimerStart= false;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isTimerStart == false)
			return;
		
		deltaTime += Time.deltaTime;    // 시간 측정
		
		// Seconds left; for example, 83.456 gives minute 1, seconds 2 and 3, hundredths 4 and 5.
		float timeinfo = time - deltaTime;
		
		if(timeinfo > 0)
		{
			float minnum = timeinfo/60;
			float floorInt = Mathf.Floor(minnum);
			minLabel.text = floorInt.ToString();
			
			float buf2 = timeinfo - (floorInt * 60.0f);
			float buf2floorInt = Mathf.Floor(buf2);
			
			// Fraction of a second scaled to hundredths, then split into tens and units below.
			float buf3 = (timeinfo - (floorInt * 60.0f) - buf2floorInt) * 100;
			float buf3floorInt = Mathf.Floor(buf3);
			
			float sec1 = Mathf.Floor(buf2floorInt/10);
			secLabel1.text = sec1.ToString() + string.Empty;
			secLabel2.text = (buf2floorInt - sec1*10).ToString() + string.Empty;
			
			float msec1 = Mathf.Floor(buf3floorInt/10);
			msecLabel1.text = msec1.ToString() + string.Empty;
			msecLabel2.text = (buf3floorInt - msec1*10).ToString() + string.Empty;
		}
		else 
		{
			// Time running out counts as clearing the stage, and the timer removes its own
			// GameObject.
			ClGame.Instance().StageClearProcess();
			Destroy(this.gameObject);
		}
	}
	
	public void SetTime(int min, int sec)
	{
		deltaTime = 0;		
		// Resets elapsed time, so calling this restarts the countdown from the new total.
		time = min*60 + sec;
	}
	
	public void TimerStart()
	{
		isTimerStart = true;
	}	
	
	public void TimerPause()
	{
		isTimerStart = false;
	}
}
