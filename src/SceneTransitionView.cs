/*
 * Close transition used by Navigator. Execute activates the closing animation object and completes
 * after 0.8 seconds, and the scene change is chained on that completion.
 */
using System.Collections;
using UniRx;
using UnityEngine;

public class SceneTransitionView : MonoBehaviourView, ISceneTransitionView, ICloseTransition
{
    [SerializeField] private GameObject sceneCloseTransition;
    [SerializeField] private GameObject annoyingCanvas;
    
    private const float TRANSITION_TIME = .8f;
    
    private void Awake()
    {
        // Activated in Awake, so the canvas is on from the scene's first frame.
        annoyingCanvas.SetActive(true);
    }
    
    public void Start()
    {
    }

    public void OnDestroy()
    {
    }

    public IEnumerator Execute()
    {
        sceneCloseTransition.SetActive(true);
        yield return new WaitForSeconds(TRANSITION_TIME);
    }
}
