/*
 * Builds a debug-only cheat overlay on the map screen. A panel holds buttons that complete the
 * next level, complete every remaining level, or reload the active scene, and two arrow buttons
 * step the main camera between the section transforms. Start returns early outside debug builds
 * and the editor, so none of the references are touched there. The complete-level label is
 * refreshed from a LoadGameState callback, and the nextLevel cached there is what both completion
 * buttons start from. Both injected use cases are disposed in OnDestroy.
 */
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CheatCodeBehaviour : MonoBehaviour
{
	public Injector injector;
	public Canvas canvas;
	public GameObject cheatButtonPrefab;
	public GameObject cheatPanelPrefab;
	/// <summary>
	/// Camera stop points ordered by increasing x. VerifySection and OnRightClicked index entries 0
	/// through 6, so at least seven are required.
	/// </summary>
	public Transform[] sections;
	public RectTransform rightSideReference;
	public RectTransform leftSideReference;
	
	private LoadGameState loadGameState;
	private SetTotemFinished setTotemFinished;
	/// <summary>
	/// Cached from the most recent game-state load by DisplayCheatAction. It stays 0 until the
	/// first load returns.
	/// </summary>
	private int nextLevel;

	private float rightX;
	private float leftX;
	private int currentSection =  0;
	private Text completeLevelButtonText;

	private void Start ()
	{
		if (!Debug.isDebugBuild && !Application.isEditor)
		{
			return;
		}
		
		loadGameState = injector.LoadGameState;
		setTotemFinished = injector.SetTotemFinished;
		// Arrow buttons sit 20 units inward from each side reference. For example, a right
		// reference at x=400 gives rightX=380, and a left one at -400 gives leftX=-380.
		rightX = rightSideReference.localPosition.x - 20;
		leftX = leftSideReference.localPosition.x + 20;
		StartDebugMode();
	}

	private void StartDebugMode ()
	{
		GameObject panel = Instantiate(cheatPanelPrefab, canvas.transform, false);	
		GameObject button = Instantiate(cheatButtonPrefab, panel.transform, false);
		button.GetComponent<Button>().onClick.AddListener(OnCheatClicked);
		completeLevelButtonText = button.GetComponentInChildren<Text>();
		GameObject buttonCompleteAll = Instantiate(cheatButtonPrefab, panel.transform, false);
		buttonCompleteAll.GetComponent<Button>().onClick.AddListener(OnAllLevelsClicked);
		buttonCompleteAll.GetComponentInChildren<Text>().text = "Complete all";
		GameObject buttonReloadScene = Instantiate(cheatButtonPrefab, panel.transform, false);
		buttonReloadScene.GetComponent<Button>().onClick.AddListener(() =>
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		});
		buttonReloadScene.GetComponentInChildren<Text>().text = "Reload scene";
		
		// The label is filled in asynchronously once game state loads. Until then the button shows
		// the prefab's own text.
		loadGameState.Run(Observer.Create<GameState>(DisplayCheatAction));
		GameObject buttonLeftSection = Instantiate(cheatButtonPrefab, canvas.transform, false);
		buttonLeftSection.GetComponent<RectTransform>().localPosition = new Vector3(leftX, -140, 0);
		buttonLeftSection.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 30);
		buttonLeftSection.GetComponentInChildren<Text>().text = "<-";
		buttonLeftSection.GetComponent<Button>().onClick.AddListener(OnLeftClicked);
		GameObject buttonRightSection = Instantiate(cheatButtonPrefab, canvas.transform, false);
		buttonRightSection.GetComponent<RectTransform>().localPosition = new Vector3(rightX, -140, 0);
		buttonRightSection.GetComponent<RectTransform>().sizeDelta = new Vector2(55, 30);
		buttonRightSection.GetComponentInChildren<Text>().text = "->";
		buttonRightSection.GetComponent<Button>().onClick.AddListener(OnRightClicked);
	}
	
	private void OnLeftClicked()
	{
		// Recomputes currentSection from the camera's real x first, because the camera can be
		// moved by other means between clicks.
		VerifySection(Camera.main.transform.position.x);

		if (currentSection > 0)
		{
			var moveX = sections[--currentSection].position.x;
			var moveY = Camera.main.transform.position.y;
			var moveZ = Camera.main.transform.position.z;

			Camera.main.transform.position = new Vector3(moveX, moveY, moveZ);
		}
	}
	
	private void OnRightClicked()
	{
		VerifySection(Camera.main.transform.position.x);
		if (currentSection < 6)
		{
			var moveX = sections[++currentSection].position.x;
			var moveY = Camera.main.transform.position.y;
			var moveZ = Camera.main.transform.position.z;

			Camera.main.transform.position = new Vector3(moveX, moveY, moveZ);
		}
	}
	
	/// <summary>
	/// Maps an x position to the index of the last section it has reached, and anything left of
	/// section 1 counts as 0. With sections at x 0, 10, 20 and so on, a camera at 15 fails the
	/// first test and passes the second, giving 1.
	/// </summary>
	private void VerifySection(float cameraX)
	{
		if (cameraX < sections[1].position.x)
		{
			currentSection = 0;
		}
		else if (cameraX < sections[2].position.x)
		{
			currentSection = 1;
		}
		else if (cameraX < sections[3].position.x)
		{
			currentSection = 2;
		}
		else if (cameraX < sections[4].position.x)
		{
			currentSection = 3;
		}
		else if (cameraX < sections[5].position.x)
		{
			currentSection = 4;
		}
		else if (cameraX < sections[6].position.x)
		{
			currentSection = 5;
		}
		else
		{
			currentSection = 6;
		}
	}

	private void DisplayCheatAction(GameState gameState)
	{
		nextLevel = gameState.GetNextLevel();
		completeLevelButtonText.text = $"Complete level {nextLevel}";
	}

	private void OnCheatClicked()
	{
		// Marks nextLevel finished, then reloads game state so that DisplayCheatAction moves the
		// label on to the new next level.
		setTotemFinished.Run(Observer.Create<Unit>(unused => loadGameState.Run(Observer.Create<GameState>(DisplayCheatAction))), nextLevel);
	}

	private void OnAllLevelsClicked()
	{
		// Issues one finish call per level, from nextLevel through 41 inclusive, and then reloads
		// the active scene.
		for(var i  = nextLevel; i<= Totem.NUMBER_OF_TOTEMS;i++)
			setTotemFinished.Run(Observer.Create<Unit>(unused => loadGameState.Run(Observer.Create<GameState>(_ => { }))), i);
		
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	private void OnDestroy()
	{
		// Null-conditional because Start returns early in release builds, which leaves both fields
		// unassigned.
		loadGameState?.Dispose();
		setTotemFinished?.Dispose();
	}
}
