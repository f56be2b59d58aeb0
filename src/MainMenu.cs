/*
 * Loads a named scene half a second after showing a transition panel. The stored coroutine handle
 * lets repeated calls start only one switch, because it is never cleared before the scene changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] GameObject transitionPanel;
    Coroutine switchRoutine;
    public void GoToScene(string targetSceneName)
    {
        if (switchRoutine == null)
        {
            switchRoutine = StartCoroutine(switchProccess(targetSceneName));
        }
    }

    private IEnumerator switchProccess(string targetScene)
    {
        transitionPanel.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(targetScene);
    }
}
