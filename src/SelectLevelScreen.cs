using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelScreen : MonoBehaviour 
{
	public Text tittle;
	public Text subtittle;
	public Text percentCompleted;
	public Image trofy;
	public Text totalTimeTxt;
	public LevelButton[] _buttons;
	public GameObject mainScreenBts;
	public Color[] trofyColors;
	public GameObject worldCanvas;
	public static SelectLevelScreen _selectLevelScreen;

	void Awake()
	{
		_selectLevelScreen = this;
	}
	void Start () 
	{
		gameObject.SetActive(false);
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SetScreenOff();
		}
	}
	public void SetScreen()
	{
		gameObject.SetActive(true);
		float totalTime = 0f;
		float percent = 0f;
		int completed = 0;
		int llamas = 0;
		for(int i = 0; i < God._god._wordsData[God._god.currentWorld].levelsData.Length; i++)
		{
			if(God._god._wordsData[God._god.currentWorld].levelsData[i].llama)
			{
				llamas++;
			}
			if(God._god._wordsData[God._god.currentWorld].levelsData[i].bestTime > 0)
			{
				completed++;
				totalTime += God._god._wordsData[God._god.currentWorld].levelsData[i].bestTime;
				percent += 4 - God._god._wordsData[God._god.currentWorld].levelsData[i].currentTrofy;
			}
		}

		if(completed == God._god._wordsData[God._god.currentWorld].levelsData.Length)
		{
			float t = totalTime;
			int x = (int)(totalTime);
		    int min = x / 60;
		    int sec = x % 60;;
		    float fracSec = (t-x) * 100;        
		    if (fracSec > 99)
		    	fracSec = 99;
		    
			totalTimeTxt.text = string.Format ("{0:00}:{1:00}:{2:00}", min, sec, fracSec);
		}else{
			totalTimeTxt.text = "";
		}
		
		float total = God._god._wordsData[God._god.currentWorld].levelsData.Length * 3;
		int p = (int)((percent/total) * 100);
		if(p >= 99)
		{
			p = 100;
			percentCompleted.color = trofyColors[1];
		}else{
			percentCompleted.color = Color.white;
		}
		percentCompleted.text = p + "% " + LocalizationManager.Localize("[COMPLETED]");

		string s = "[WORLD_" + God._god.currentWorld + "_SUB]";
		subtittle.text = LocalizationManager.Localize(s);	
		

		SoundManager._soundManager.ButtonOk();		
		StartCoroutine(SetButtons());
	}

	IEnumerator SetButtons()
	{
		yield return new WaitForSeconds(0.5f);
		worldCanvas.SetActive(false);
		for(int i = 0; i < _buttons.Length; i++)
		{		
			if(i < God._god._wordsData[God._god.currentWorld].levelsData.Length)
			{		
				_buttons[i].SetButtons();		
			}else{
				_buttons[i].gameObject.SetActive(false);
			}
		}
		mainScreenBts.SetActive(false);
	}
	
	public void SetScreenOff()
	{		
		for(int i = 0; i < _buttons.Length; i++)
		{
			_buttons[i].gameObject.SetActive(false);
		}
		SoundManager._soundManager.ButtonBack();	
		mainScreenBts.SetActive(true);
		worldCanvas.SetActive(true);
		gameObject.SetActive(false);
	}
}
