/*
 * Turns pointer presses on its UI element into character input. A press calls Jump and sets a
 * static flag, and Update copies that flag into the character's flying state every frame until
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EndlessTouchInput : MonoBehaviour, IPointerDownHandler ,IPointerUpHandler
{
	public static EndlessTouchInput _touchInput;
	void Awake()
	{
		_touchInput = this;
	}

	public static bool mouseDown;

	void Update()
	{
		if(mouseDown)
		{
			CharacterEndless._character.flying = true;
		}
		else
		{
			CharacterEndless._character.flying = false;
		}
	}

	#region IPointerDownHandler implementation

	public void OnPointerDown(PointerEventData eventData)
	{

		CharacterEndless._character.Jump();
		mouseDown = true;
		
	}

	#endregion

	public void OnPointerUp(PointerEventData eventData)
	{
		mouseDown = false;
	}


	public void Restart()
	{
		InGameSceneManager._inGameSceneManager.Retry();
	}
}
