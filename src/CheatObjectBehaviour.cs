/*
 * A hidden tap cheat. Twenty pointer-downs on this object, each within 0.3 seconds of the one
 * before, mark levels 1 through 41 finished and load the archipelago scene. Every tap restarts the
 * timer coroutine, and if the timer runs out the count drops back to zero.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CheatObjectBehaviour : MonoBehaviour, IPointerDownHandler
{
	[SerializeField] private Injector injector;
	
	private LoadGameState loadGameState;
	private SetTotemFinished setTotemFinished;

	private int clickCount = 0;
	private Coroutine timeCounterCoroutine;
	
	private void Start ()
	{
		setTotemFinished = injector.SetTotemFinished;
		loadGameState = injector.LoadGameState;
	}
	
	private void CompleteAllLevels()
	{
		for(var i  = 1; i<= Totem.NUMBER_OF_TOTEMS;i++)
			setTotemFinished.Run(Observer.Create<Unit>(unused => loadGameState.Run(Observer.Create<GameState>(_ => { }))), i);
		
		SceneManager.LoadScene("archipelagov3");
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (timeCounterCoroutine != null)
		{
			StopCoroutine(timeCounterCoroutine);
		}

		clickCount++;
		// The equality test fires the cheat once per streak; further quick taps only raise the
		// count past 20.
		if (clickCount == 20)
		{
			CompleteAllLevels();
		}

		timeCounterCoroutine = StartCoroutine("TimeChecker");
	}
	
	private IEnumerator TimeChecker()
	{
		yield return new WaitForSeconds(.3f);
		clickCount = 0;
	}
}
