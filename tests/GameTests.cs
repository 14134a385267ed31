using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so its tests run one at a time: the game's state is static
public class GameTests
{
	readonly StringWriter output = new();

	public GameTests()
	{
		// Redirected before anything boots, so every line the game writes during a test lands in
		// this buffer.
		Console.SetOut(output);
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		GameManager.difficultyModifier = 0;
		// Reflection resets the private static backing fields: _level goes to 1 and the other two
		// go to 0.
		foreach (var f in new[] { "_level", "_score", "_wallsCompletedThisLevel" })
			typeof(GameManager).GetField(f, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, f == "_level" ? 1 : 0);
	}

	/// <summary>
	/// Counts occurrences by splitting on the text: "a X b X" splits into three pieces, so it gives
	/// 2.
	/// </summary>
	int Count(string line) => output.ToString().Split(line).Length - 1;
	/// <summary>
	/// Single throws unless exactly one object has the name, so every lookup also checks
	/// uniqueness.
	/// </summary>
	static GameObject One(string name) => Engine.Find(name).Single();
	static string Text(string name) => One(name).GetComponent<Text>().text;
	static Transform Player => One("Player").transform;
	static GameObject[] SidePieces => GameObject.FindGameObjectsWithTag("Side Piece");
	static Wall[] Walls => UnityEngine.Object.FindObjectsOfType<Wall>();
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual}");

	/// <summary>
	/// Checks the condition before each frame, for at most sixty frames per second given (6 gives
	/// 360 frames), then asserts it holds.
	/// </summary>
	static void Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	static void Play(string difficulty)
	{
		Host.Boot();
		Engine.Click(difficulty);
		// 3.1 seconds passes the three-second countdown: the player is still at z 0 after 2.9
		// seconds and moving after 3.1.
		Engine.Run(3.1f);
	}

	// A yaw turn: the bar along the road fits every hole
	static void Fit()
	{
		// The axis is held for a single frame; the 0.3 seconds that follow let the turn finish.
		Input.axes["Horizontal"] = 1;
		Engine.Frame();
		Input.axes["Horizontal"] = 0;
		Engine.Run(0.3f);
	}

	/// <summary>
	/// Without a Fit the shape meets the first wall, so a crash comes within the 30-second limit.
	/// </summary>
	static void Crash() => Until(() => PlayerCollision.exploding, 30);

	[Fact]
	public void DifficultyButtonSetsTheModifierAndStartsTheGame()
	{
		Host.Boot();
		Engine.Click("Hard");
		Assert.Equal(10, GameManager.difficultyModifier);
		Assert.Equal("Hard", Text("Difficulty"));
		// Modifier 4 reads Easy, while 5 and 9 both read Medium, and Hard sets 10.
		foreach (var (modifier, name) in new[] { (4, "Easy"), (5, "Medium"), (9, "Medium") }) {
			GameManager.difficultyModifier = modifier;
			Assert.Equal(name, GameManager.difficultyName);
		}
	}

	[Fact]
	public void MusicToggleTurnsTheMusicOffAndOn()
	{
		Host.Boot();
		Engine.Click("Music");
		Assert.False(SoundManager.isPlaying);
		Engine.Click("Music");
		Assert.True(SoundManager.isPlaying);
	}

	[Fact]
	public void ButtonsAndToggleClickWithASound()
	{
		Host.Boot();
		Engine.Click("Music");
		Engine.Click("Easy");
		// One sound line each for the Music toggle and the Easy button.
		Assert.Equal(2, Count("sound: Button Sound"));
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		// Quit ends Main before it reads the second line, so "click Hard" never runs and the
		// modifier keeps the 0 set in the constructor.
		Console.SetIn(new StringReader("click Quit\nclick Hard\n"));
		Host.Main(new string[0]);
		Assert.Equal(0, GameManager.difficultyModifier);
	}

	[Fact]
	public void GameStartsFrozenAndCountsDown()
	{
		Host.Boot();
		Engine.Click("Medium");
		Assert.Equal("3", Text("Count Down"));
		Assert.Equal("Walls: 0/10", Text("Walls"));
		Engine.Run(2.9f);
		Assert.Equal(0, Player.position.z);
		Engine.Run(0.2f);
		Assert.Empty(Engine.Find("Get Ready"));
		Assert.True(Player.position.z > 0);
	}

	[Fact]
	public void PlayerRunsAtTheDifficultysSpeedAndJumpBoosts()
	{
		Play("Medium");
		float z = Player.position.z;
		Engine.Run(1);
		// Medium covers 7 units a second; with Jump held the next second covers 17, reaching z +
		// 24.
		Assert.Equal(z + 7, Player.position.z, 2);
		Input.axes["Jump"] = 1;
		Engine.Run(1);
		Assert.Equal(z + 24, Player.position.z, 2);
		var movement = Player.GetComponent<PlayerMovement>();
		movement.SetSpeed(3);
		Assert.Equal(9, movement.speed);
	}

	[Fact]
	public void TurnIsAQuarterAtATimeAndLeavesTheBackColliderActive()
	{
		Play("Easy");
		// Roll is held for several frames, yet only one Turn Sound plays and the shape stops at a
		// z angle of 270.
		Input.axes["Roll"] = 1;
		Engine.Run(0.1f);
		Input.axes["Roll"] = 0;
		Engine.Run(0.2f);
		Assert.Equal(1, Count("sound: Turn Sound"));
		Near(new Vector3(0, 0, 270), One("Shape").transform.eulerAngles);
		Near(new Vector3(0.9f, 1.9f, 0.1f), One("Silhouette").GetComponent<Renderer>().bounds.size);
	}

	[Fact]
	public void WallsSidePiecesAndRoadFollowThePlayer()
	{
		Play("Hard");
		Fit();
		// The first wall stands at z 50; after six more seconds the road has moved to 150 and
		// walls lie beyond it.
		Assert.Equal(50, Walls[0].transform.position.z);
		Engine.Run(6);
		Assert.Equal(150, One("Road").transform.position.z);
		Assert.Contains(Walls, w => w.transform.position.z > 150 && w.transform.eulerAngles.z % 90 == 0);
		var pieces = SidePieces.Select(p => p.transform.position.z);
		Assert.Contains(pieces, z => z > 150);
		// No side piece is left more than 17 units behind the player.
		Assert.DoesNotContain(pieces, z => z < Player.position.z - 17);
		// Lowered along their own up
		Assert.All(SidePieces, p => Assert.Equal(0, (p.transform.position + p.transform.up * 10).x, 3));
	}

	[Fact]
	public void PassingAWallCountsItAndBurstsIt()
	{
		Play("Hard");
		Fit();
		var wall = Walls[0];
		Until(() => GameManager.score == 1, 6);
		Assert.Equal("Walls: 1/10", Text("Walls"));
		Engine.Run(0.2f);
		// Each piece of the burst wall moves outward: the sign of its x velocity matches its local
		// x (the product is at least 0), at a speed above 1.
		Assert.All(wall.GetComponentsInChildren<Rigidbody>(), b => Assert.True(b.velocity.x * b.transform.localPosition.x >= 0 && b.velocity.sqrMagnitude > 1));
		Engine.Run(8);
		Assert.True(wall == null);
	}

	[Fact]
	public void TenthWallRaisesTheLevel()
	{
		Play("Hard");
		Fit();
		// Jump is held to reach ten walls sooner, within the 40-second limit.
		Input.axes["Jump"] = 1;
		Until(() => GameManager.level == 2, 40);
		Assert.Equal("Level: 2", Text("Level"));
		Assert.Equal("Walls: 0/10", Text("Walls"));
		Assert.Equal(1, Count("sound: Level Complete Sound"));
		Engine.Run(1);
		Near(Vector3.one, One("Level Complete").transform.localScale);
		// Only an exact match levels up
		GameManager.wallsPerLevel = 2;
		GameManager.wallsCompletedThisLevel = 3;
		Assert.Equal(2, GameManager.level);
		GameManager.wallsCompletedThisLevel = 2;
		Assert.Equal(3, GameManager.level);
		Assert.Equal(0, GameManager.wallsCompletedThisLevel);
	}

	[Fact]
	public void CrashBlowsThePlayerApartOnce()
	{
		Play("Hard");
		Crash();
		float z = Player.position.z;
		// The model is gone, and 0.2 seconds later every piece of the exploder is moving upward.
		Assert.Empty(Engine.Find("Model"));
		Engine.Run(0.2f);
		Assert.All(One("Exploder(Clone)").GetComponentsInChildren<Rigidbody>(), b => Assert.True(b.velocity.y > 0));
		// A second hit while exploding does nothing
		One("Silhouette").GetComponent<PlayerCollision>().OnTriggerEnter(null);
		Engine.Run(3);
		Assert.Equal(1, Count("sound: Death Sound"));
		// The player stays where it crashed, and by then the Game Over label sits at local y 165.
		Assert.Equal(z, Player.position.z);
		Assert.Equal(165, One("Game Over").transform.localPosition.y, 1);
	}

	[Fact]
	public void RetryResetsAndCountsDownAgain()
	{
		Play("Hard");
		Crash();
		Engine.Run(3.1f);
		// A nonzero score is set so that Retry visibly resets it to 0.
		GameManager.score = 3;
		Engine.Click("Retry");
		Assert.Equal("Score: 0", Text("Score"));
		Assert.Equal("3", Text("Count Down"));
		Near(Vector3.zero, Player.position);
		// Right after Retry there is one wall; four seconds later there are two.
		Assert.Single(Walls);
		Engine.Run(0.4f);
		Assert.Empty(Engine.Find("Game Over"));
		int pieces = SidePieces.Length;
		Engine.Run(3.6f);
		Assert.Equal(pieces + 1, SidePieces.Length); // one a second
		Assert.Equal(2, Walls.Length);
	}

	[Fact]
	public void MainMenuKeepsMusicAndDifficulty()
	{
		Host.Boot();
		// Music is turned off in the menu; after a Medium round and Main Menu the toggle is still
		// off and the modifier is still 5.
		Engine.Click("Music");
		Play("Medium");
		Crash();
		Engine.Run(3.1f);
		Engine.Click("Main Menu");
		Assert.Equal("Menu", SceneManager.activeScene);
		Assert.False(One("Music").GetComponent<Toggle>().isOn);
		Assert.Equal(5, GameManager.difficultyModifier);
	}

	[Fact]
	public void SimpleTweenGoesThereAndBack()
	{
		Host.Boot("SimpleTween");
		var cube = One("Cube");
		Engine.Run(4);
		// At 4 seconds the cube is at (9, 4, 0) with a red channel of about 0, and at 8 seconds it
		// is back at the origin.
		Near(new Vector3(9, 4, 0), cube.transform.position);
		Assert.Equal(0, cube.GetComponent<Renderer>().material.GetColor("_Color").r, 2);
		Engine.Run(4);
		Near(Vector3.zero, cube.transform.position);
	}

	[Fact]
	public void PathTweenFollowsTheRouteLookingAtTheTarget()
	{
		Host.Boot("PathTween");
		var cube = One("Cube").transform;
		Engine.Run(1);
		// At 1 second the cube is at (4, 2, 0) and faces the Look Target; at 5 seconds it is at
		// (4, -2, 8).
		Near(new Vector3(4, 2, 0), cube.position);
		Near((One("Look Target").transform.position - cube.position).normalized, cube.forward);
		Engine.Run(4);
		Near(new Vector3(4, -2, 8), cube.position);
	}

	[Fact]
	public void ChainPlaysCubesInTurnTwice()
	{
		Host.Boot("TweenChain");
		var second = One("Cube 2").transform;
		Engine.Run(0.5f);
		// At 0.5 seconds Cube 1 has moved while Cube 2 has not; "chain complete" appears once,
		// between 5.9 and 6.1 seconds.
		Near(new Vector3(-1, 8, 0), One("Cube 1").transform.position);
		Near(Vector3.zero, second.position);
		Engine.Run(5.4f);
		Assert.Equal(0, Count("chain complete"));
		Engine.Run(0.2f);
		Assert.Equal(1, Count("chain complete"));
		Near(Vector3.zero, second.position);
	}

	[Fact]
	public void FlowStartsTweensAtTheirTimesTwice()
	{
		Host.Boot("TweenFlow");
		var second = One("Cube 2").transform;
		Engine.Run(1.2f);
		// Cube 2 starts between 1.2 and 1.4 seconds, and "flow complete" appears once, between 8.9
		// and 9.1 seconds.
		Near(Vector3.zero, second.position);
		Engine.Run(0.2f);
		Assert.True(second.position.y > 0);
		Engine.Run(7.5f);
		Assert.Equal(0, Count("flow complete"));
		Engine.Run(0.2f);
		Assert.Equal(1, Count("flow complete"));
	}
}
