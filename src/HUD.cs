/*
 * Drives the in-game UI: public setters write the level, score and wall-count text, and GoKit
 * tweens animate the level-complete message and the game-over panel. DoCountDown shows a get-ready
 * prompt and counts 3, 2, 1 a second apart. It then hides the prompt and runs the caller's action.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUD : MonoBehaviour
{
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text scoreText;
	[SerializeField]
	private Text levelCompleteMessage;
	[SerializeField]
	private Text wallsCount;
	[SerializeField]
	private GameObject getReady;
	[SerializeField]
	private Text countDown;
	[SerializeField]
	private Text gameOver;
	[SerializeField]
	private Text difficultyText;

	private void Start ()
	{
		// Zero scale keeps the level-complete message hidden until its tween grows it.
		levelCompleteMessage.transform.localScale = Vector3.zero;
		gameOver.gameObject.SetActive ( false );
		SetWallsCountText ();
		difficultyText.text = GameManager.difficultyName;
	}

	public void SetLevelText ( int level )
	{
		levelText.text = String.Format ( "Level: {0}", level );
		// Every level-text update also plays the level-complete animation.
		StartCoroutine ( _showLevelCompleteMessage () );
	}

	public void SetScoreText ( int score )
	{
		scoreText.text = String.Format ( "Score: {0}", score );
		// The walls count is refreshed here and in Start only.
		SetWallsCountText ();
	}

	void SetWallsCountText ()
	{
		wallsCount.text = String.Format ( "Walls: {0}/{1}", GameManager.wallsCompletedThisLevel, GameManager.wallsPerLevel );
	}

	IEnumerator _showLevelCompleteMessage ()
	{
		levelCompleteMessage.transform.localScale = Vector3.zero;
		var config = new GoTweenConfig()
				.scale ( 1f, false )
				.setEaseType ( GoEaseType.BackOut );

		Go.addTween ( new GoTween ( levelCompleteMessage.transform, 1f, config ) );
		// The 2 s wait starts as the 1 s grow tween begins, so the message sits at full size for
		// about 1 s before it shrinks over 0.35 s.
		yield return new WaitForSeconds ( 2f );
		config = new GoTweenConfig()
				.scale ( 0f, false )
				.setEaseType ( GoEaseType.BackIn );

		Go.addTween ( new GoTween ( levelCompleteMessage.transform, 0.35f, config ) );
	}

	public void ShowGetReadyText ( bool visible )
	{
		getReady.SetActive ( visible );
	}

	public void ShowCountText ( int count )
	{
		// A negative count, as passed after the countdown, hides the text.
		countDown.gameObject.SetActive ( count >= 0 );
		countDown.text = count.ToString ();
	}

	public void ShowGameOverMenu ()
	{
		StartCoroutine ( _showGameOverMenu () );
	}

	private IEnumerator _showGameOverMenu ()
	{
		// Parks the panel at y 500, where HideGameOverMenu also sends it, before the 2 s delay.
		gameOver.transform.localPosition = new Vector3 ( 0, 500, 0 );
		yield return new WaitForSeconds ( 2f );
		gameOver.gameObject.SetActive ( true );

		var config = new GoTweenConfig ()
				.localPosition ( new Vector3 ( 0, 165, 0 ), false )
				.setEaseType ( GoEaseType.BackOut );

		Go.addTween ( new GoTween ( gameOver.transform, 1f, config ) );
	}

	public void HideGameOverMenu ()
	{
		var config = new GoTweenConfig ()
		.localPosition ( new Vector3 ( 0, 500, 0 ), false )
		.setEaseType ( GoEaseType.BackIn )
		.onComplete ( result =>
		{
			// The panel is deactivated only once the slide-out finishes, so the exit motion stays
			// visible.
			gameOver.gameObject.SetActive ( false );
		} );

		Go.addTween ( new GoTween ( gameOver.transform, 0.35f, config ) );
	}

	public void ShowMainMenu ()
	{
		SceneManager.LoadScene ( "Menu" );
	}

	public void DoCountDown ( Action callback )
	{
		ShowGetReadyText ( true );
		StartCoroutine ( _doCountDown ( callback ) );
	}

	private IEnumerator _doCountDown ( Action callback )
	{
		for ( int i = 3; i > 0; i-- ) {
			ShowCountText ( i );
			yield return new WaitForSeconds ( 1f );
		}
		ShowCountText ( -1 );
		ShowGetReadyText ( false );

		callback ();
	}
}
