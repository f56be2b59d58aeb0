/*
 * Keeps a score between 0 and maxScore, shows it rounded to a whole number, and loads the
 * game-over scene half a second after a penalty leaves it at 0. Rewards and penalties are per-unit
 * values that are multiplied by a count and added as they are, so the sign of each configured
 * value decides whether it raises or lowers the score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreSystem : MonoBehaviour
{
	/// <summary>
	/// Set in Start rather than Awake, so it stays null until this component's Start runs.
	/// </summary>
	public static ScoreSystem singleton;
	[SerializeField] private float startingScore;
	[SerializeField] private float maxScore;
	[SerializeField] private float penaltyMissedValue;
	[SerializeField] private float penaltyMistakenValue;
	[SerializeField] private float rewardValue;
	private float currScore;
	[SerializeField] private Text reviewText;
	[SerializeField] private string gameOverScene;
	[SerializeField] private GameObject transitionOffObj;
	private Coroutine gameOverRoutine;

    // Start is called before the first frame update
    void Start()
    {
        if(singleton == null)
		{
			singleton = this;
		}
		else
		{
			// Only the duplicate component is removed, not its GameObject.
			Destroy(this);
		}

		currScore = startingScore;
		UpdateDisplay();
    }

    void UpdateDisplay()
    {
    	reviewText.text = currScore.ToString("F0");
    }

    public void ReportScoreAdd(int changeValue)
    {
    	ChangeScore(changeValue * rewardValue);
    }

    public void ReportScoreRemoveMissed(int changeValue)
    {
    	ChangeScore(changeValue * penaltyMissedValue);
        if(currScore <= 0)
        {
            GameOverTrigger();
        }
    }

    public void ReportScoreRemoveMistaken(int changeValue)
    {
    	ChangeScore(changeValue * penaltyMistakenValue);
        if(currScore <= 0)
        {
            GameOverTrigger();
        }
    }

    void ChangeScore(float deltaValue)
    {
    	// For example, with maxScore 100, a score of 95 plus a reward of 10 becomes 100.
    	currScore = Mathf.Clamp(currScore + deltaValue, 0, maxScore);
    	UpdateDisplay();
    }

    void GameOverTrigger()
    {
        // Later penalties at 0 are ignored once the game over has started.
        if (gameOverRoutine == null)
        {
            transitionOffObj.SetActive(true);
            gameOverRoutine = StartCoroutine(DelayGameOver());
        }
    }

    private IEnumerator DelayGameOver()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(gameOverScene);
    }
}
