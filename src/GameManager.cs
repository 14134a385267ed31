/*
 * Holds game-wide state in statics reached through a single instance: the level and score setters
 * raise UnityEvents on that instance, and completing wallsPerLevel walls advances the level.
 * Loading scene index 1 freezes the player and starts the HUD countdown, which re-enables it.
 * ResetGame zeroes progress and repeats the countdown.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class IntEvent : UnityEvent<int> { }

public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	[SerializeField]
	private Player player;
	[SerializeField]
	private HUD hud;
	[SerializeField]
	private int _wallsPerLevel = 10;
	public IntEvent LevelChanged;
	public IntEvent ScoreChanged;
	public UnityEvent NewGame;

	public static string difficultyName {
		// Thresholds on difficultyModifier: 3 gives Easy, 7 gives Medium, 12 gives Hard.
		get { return difficultyModifier < 5 ? "Easy" : difficultyModifier < 10 ? "Medium" : "Hard"; }
	}

	public static int wallsPerLevel {
		get { return instance._wallsPerLevel;  }
		set { instance._wallsPerLevel = value; }
	}

	private static int _level = 1;
	/// <summary>
	/// The setter needs the instance that Awake assigns, since it invokes that object's event.
	/// </summary>
	public static int level {
		get { return _level; }
		set {
			_level = value;
			instance.LevelChanged.Invoke ( value );
		}
	}

	private static int _score;
	public static int score {
		get { return _score; }
		set {
			_score = value;
			instance.ScoreChanged.Invoke ( value );
		}
	}

	public static int difficultyModifier;

	private static int _wallsCompletedThisLevel;

	public static int wallsCompletedThisLevel {
		get { return _wallsCompletedThisLevel; }
		set {
			_wallsCompletedThisLevel = value;
			// With the default of 10, going from 9 to 10 raises level, which fires LevelChanged,
			// and then restarts the count at 0.
			if ( _wallsCompletedThisLevel == wallsPerLevel ) {
				level++;
				_wallsCompletedThisLevel = 0;
				SoundManager.PlayLevelCompleteSound ();
			}
		}
	}

	void Awake ()
	{
		if ( instance != null ) {
			DestroyImmediate ( gameObject );
			return;
		}
		instance = this;
	}

	private void OnLevelWasLoaded ( int level )
	{
		if ( level == 1 ) {
			player.SetState ( false, false );
			hud.DoCountDown ( () => { player.SetState ( true, true ); } );
		}
	}

	public void ResetGame ()
	{
		wallsCompletedThisLevel = 0;
		score = 0;
		instance.NewGame.Invoke ();
		hud.HideGameOverMenu ();
		hud.DoCountDown ( () =>
		{ player.SetState ( true, true ); } );
	}
}
