/*
 * Hides its own GameObject when AnimDisable is invoked.
 */
using UnityEngine;

public class TextBubbleBehavior : MonoBehaviour
{
	[SerializeField] private Animator mainAnim;

	public void AnimDisable()
	{
		gameObject.SetActive(false);
	}
}
