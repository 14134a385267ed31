/*
 * Copies this button's serialized value into GameManager.difficultyModifier when invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
	[SerializeField]
	private int difficultyModifier;

	public void SetDifficulty ()
	{
		GameManager.difficultyModifier = difficultyModifier;
	}
}
