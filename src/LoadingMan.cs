/*
 * Loads the next scene asynchronously while updating a progress label, a slider and a running
 * figure. Start alternates between UIMain and last hit based on the scene recorded in PlayerData,
 * or loads last hit when no PlayerData exists; any other recorded scene starts no load.
 */
using UnityEngine;
using System.Collections;

public class LoadingMan : MonoBehaviour {
	
	public PlayerData _playdata;
	
	public UISlider scriptPercent;
	public UILabel textscript;
	public GameObject runobject;
	public int posX;
	
	private AsyncOperation async = null; // 로딩이 완료 되었는지 확인
	private bool IsLoadGame =false;
	
	private float fTime = 0;
	
    public IEnumerator StartLoad(string strSceneName )
    {
		// IsLoadGame stays true afterwards, so a second call does nothing.
		if( IsLoadGame == false) 
		{
			IsLoadGame = true;
			AsyncOperation async = Application.LoadLevelAsync(strSceneName);
			
			if(async.isDone == true)
			{
				textscript.text = "Done";
				runobject.transform.localPosition = new Vector3(100, runobject.transform.localPosition.y, runobject.transform.localPosition.z);
				scriptPercent.sliderValue = 1;	
			}
			
	        while (!async.isDone)
	        {
	            // For example, progress 0.45 gives label 55, figure x -10 and slider 0.55, since
	            // the label and slider both add ten percent.
	            float p = async.progress*100f;
	            int pRounded = Mathf.RoundToInt(p);
	            
	            textscript.text = (pRounded+10).ToString();
	            posX = pRounded;
	            
				runobject.transform.localPosition = new Vector3(-100 + (posX * 2), runobject.transform.localPosition.y, runobject.transform.localPosition.z);		
				scriptPercent.sliderValue = async.progress+0.1f;
	            
	            // Waits one frame between updates.
	            yield return true;
	        }
		}
    }
	
	void Start()
	{
		if(GameObject.Find("PlayerData")!= null)
		{
		 	_playdata = GameObject.Find("PlayerData").GetComponent<PlayerData>();
		}
		
		if(_playdata!= null)
		{
			if(_playdata.currentScene == "UIMain")
			{
				_playdata.currentScene = "last hit";
				this.StartCoroutine("StartLoad", "last hit");
			}
			else if(_playdata.currentScene == "last hit")
			{
				_playdata.currentScene = "UIMain";
				this.StartCoroutine("StartLoad", "UIMain");
			}
		}
		else
		{
			this.StartCoroutine("StartLoad", "last hit");
		}
	}
}
