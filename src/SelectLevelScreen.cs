/*
 * Level-select panel for God._god.currentWorld. SetScreen shows the panel, fills in world stats
 * and plays a sound. After half a second, the SetButtons coroutine hides the world canvas and the
 * main buttons and sets up one LevelButton per level. SetScreenOff, which Escape also triggers
 * while the panel is active, hides the level buttons and restores the world and main screens.
 */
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
		// Hides the panel on its first active frame, and SetScreen shows it again later.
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
		float currentTrofys = 0f;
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
				// Scores 4 minus the level's trophy for each completed level. The total is three
				// points per level.
				currentTrofys += 4 - God._god._wordsData[God._god.currentWorld].levelsData[i].currentTrofy;
			}
		}

		// The total time appears only when every level of the world has a best time; otherwise the
		// label is cleared.
		if(completed == God._god._wordsData[God._god.currentWorld].levelsData.Length)
		{
			int wholeSeconds = (int)totalTime;
		    int min = wholeSeconds / 60;
		    int sec = wholeSeconds % 60;
		    // For a total of 125.456 seconds, this gives whole 125, min 2, sec 5 and hundredths
		    // 45.6, which formats as 02:05:46. The clamp above 99 stops a value like 99.7 from
		    // rounding to 100.
		    float hundredths = (totalTime - wholeSeconds) * 100;        
		    if (hundredths > 99)
		    	hundredths = 99;
		    
			totalTimeTxt.text = string.Format ("{0:00}:{1:00}:{2:00}", min, sec, hundredths);
		}else{
			totalTimeTxt.text = "";
		}
		
		float totalTrofys = God._god._wordsData[God._god.currentWorld].levelsData.Length * 3;
		// The cast truncates, and any result of 99 or more is shown as 100% in trophy colour 1.
		int percentToCompleted = (int)((currentTrofys/totalTrofys) * 100);
		if(percentToCompleted >= 99)
		{
			percentToCompleted = 100;
			percentCompleted.color = trofyColors[1];
		}else{
			percentCompleted.color = Color.white;
		}
		percentCompleted.text = percentToCompleted + "% " + LocalizationManager.Localize("[COMPLETED]");

		subtittle.text = LocalizationManager.Localize("[WORLD_" + God._god.currentWorld + "_SUB]");	
		

		SoundManager._soundManager.ButtonOk();		
		StartCoroutine(SetButtons());
	}

	IEnumerator SetButtons()
	{
		yield return new WaitForSeconds(0.5f);
		worldCanvas.SetActive(false);
		for(int i = 0; i < _buttons.Length; i++)
		{		
			// Buttons beyond the world's level count are hidden, so _buttons must hold at least as
			// many entries as the largest world has levels.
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
