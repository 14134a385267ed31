/*
 * Builds every scene from code: list pairs each scene name with a builder that creates and wires
 * that scene's objects. The builders share small helpers. Make places a new object under a parent
 * at a local position, and Box adds a collider, renderer, scale and layer to it. Add attaches a
 * component and fills its fields by name through reflection, and Clickable gives an object a
 * Button with listeners plus a ButtonSound. GameScene first limits layer collisions to the pairs
 * in hits, then makes inactive templates, the HUD, the player, the spawners and a GameManager
 * whose events drive the HUD and every Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The build's scene list, built in code; missing art is a plain box
public static class Scenes
{
	public static readonly (string name, Action build)[] list = {
		("Menu", MenuScene), ("Game", GameScene), ("SimpleTween", SimpleTweenScene), ("PathTween", PathTweenScene),
		("TweenChain", TweenChainScene), ("TweenFlow", TweenFlowScene)
	};

	// Silhouettes hit walls, the body a wall's Plane, the destroyer side pieces; nothing else meets
	const int PlayerLayer = 8, WallLayer = 9, SideLayer = 10, DestroyerLayer = 11;
	/// <summary>
	/// GameScene ignores every layer pair not listed here, in either order, so each pair needs
	/// listing only once. Layer 0 is where the Player root's collider stays, since Make leaves the
	/// default layer.
	/// </summary>
	static readonly (int, int)[] hits = { (PlayerLayer, WallLayer), (0, WallLayer), (SideLayer, DestroyerLayer) };

	static GameObject Make(string name, Transform parent = null, Vector3 position = default)
	{
		var go = new GameObject(name);
		// False keeps position as given in the parent's space instead of preserving a world
		// position; a null parent leaves the object at the top level.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Box(string name, Transform parent, Vector3 position, Vector3 scale, int layer = 0)
	{
		var go = Make(name, parent, position);
		go.transform.localScale = scale;
		go.layer = layer;
		go.AddComponent<Collider>();
		go.AddComponent<Renderer>();
		return go;
	}

	// Adds a component and sets its fields by name
	static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		// fields holds name, value pairs, so i steps by two and an odd count reads past the end.
		// An unknown name makes GetField give null, and SetValue then throws. GetField does not
		// return a base class's private fields.
		for (int i = 0; i < fields.Length; i += 2)
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
		return c;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static AudioSource Sound(string name, Transform parent) => Make(name, parent).AddComponent<AudioSource>();

	static void Clickable(GameObject go, params Action[] onClick)
	{
		var button = go.AddComponent<Button>();
		foreach (var call in onClick) button.onClick.AddListener(call);
		go.AddComponent<ButtonSound>();
	}

	static void MenuScene()
	{
		var sound = Make("Sound Manager").transform;
		Add<SoundManager>(sound.gameObject, "music", Sound("Music Sound", sound), "button", Sound("Button Sound", sound),
			"levelComplete", Sound("Level Complete Sound", sound));
		var menu = Make("Menu").AddComponent<Menu>();
		// Each difficulty button stores its modifier, 0, 5 or 10, in PlayButton's
		// difficultyModifier. SetDifficulty is added before menu.Play, so a click runs it first.
		foreach (var (name, modifier) in new[] { ("Easy", 0), ("Medium", 5), ("Hard", 10) }) {
			var go = Make(name);
			Clickable(go, Add<PlayButton>(go, "difficultyModifier", modifier).SetDifficulty, menu.Play);
		}
		Clickable(Make("Quit"), menu.Quit);
		var music = Make("Music");
		music.AddComponent<Toggle>().onValueChanged.AddListener(music.AddComponent<MusicToggle>().ToggleMusic);
		music.AddComponent<ButtonSound>();
		Add<PreviewCamera>(Make("Preview Camera"), "initialWalls", new List<Transform> { Make("Preview Wall").transform });
	}

	static void GameScene()
	{
		// Checks all 32 by 32 pairs: (8, 9) and (9, 8) stay on, while (8, 8) and (9, 9) are
		// ignored, so player blocks never meet each other, nor do wall blocks.
		for (int a = 0; a < 32; a++)
			for (int b = 0; b < 32; b++)
				if (!hits.Contains((a, b)) && !hits.Contains((b, a))) Physics.IgnoreLayerCollision(a, b);

		// Prefabs sit under an inactive holder
		var prefabs = Make("Prefabs").transform;
		// Deactivated before anything is added under it, so the templates below take no part in
		// physics or updates.
		prefabs.gameObject.SetActive(false);
		var sidePiece = Box("Side Piece", prefabs, Vector3.zero, new Vector3(1, 1, 2), SideLayer);
		sidePiece.tag = "Side Piece";
		// 3 by 4 blocks around an upright hole of two, and the Plane just behind them
		var wall = Make("Wall", prefabs);
		wall.AddComponent<Wall>();
		// x runs from -1 to 1 and y takes -1.5, -0.5, 0.5 and 1.5, twelve cells. The middle
		// column's two inner cells fail the test, which leaves ten kinematic blocks that do not
		// fall.
		for (int x = -1; x <= 1; x++)
			for (float y = -1.5f; y < 2; y++)
				if (x != 0 || Math.Abs(y) > 1)
					Box("Block", wall.transform, new Vector3(x, y, 0), Vector3.one, WallLayer).AddComponent<Rigidbody>().isKinematic = true;
		Box("Plane", wall.transform, new Vector3(0, 0, 1.5f), new Vector3(3, 4, 0.1f), WallLayer).AddComponent<WallTrigger>();
		var exploder = Make("Exploder", prefabs);
		// i % 2 and integer i / 2 give (0,0), (1,0), (0,1) and (1,1); shifted by -0.5, these place
		// four free half-size pieces around the centre.
		for (int i = 0; i < 4; i++)
			Box("Debris", exploder.transform, new Vector3(i % 2 - 0.5f, i / 2 - 0.5f, 0), Vector3.one * 0.5f).AddComponent<Rigidbody>();

		var ui = Make("HUD").transform;
		var gameOver = Label("Game Over", ui, "Game Over");
		var hud = Add<HUD>(ui.gameObject, "levelText", Label("Level", ui, "Level: 1"), "scoreText", Label("Score", ui, "Score: 0"),
			"levelCompleteMessage", Label("Level Complete", ui, "Level Complete!"), "wallsCount", Label("Walls", ui),
			"getReady", Label("Get Ready", ui, "Get Ready").gameObject, "countDown", Label("Count Down", ui), "gameOver", gameOver,
			"difficultyText", Label("Difficulty", ui));

		var root = Make("Player");
		var body = root.transform;
		root.AddComponent<Collider>();
		// Yaw, Pitch and Roll are siblings under the body, not nested; only Shape hangs under Yaw.
		Transform yaw = Make("Yaw", body).transform, pitch = Make("Pitch", body).transform, roll = Make("Roll", body).transform;
		var shape = Make("Shape", yaw).transform;
		var model = Make("Model", shape);
		foreach (var x in new[] { -0.5f, 0.5f }) Box("Block", model.transform, new Vector3(x, 0, 0), Vector3.one, PlayerLayer);
		// The bar's outline seen from each side
		var colliders = new[] { (0, 0, 1.9f), (0, 180, 1.9f), (-90, 0, 1.9f), (90, 0, 1.9f), (0, 90, 0.9f), (0, -90, 0.9f) }.Select(f => {
			var s = Box("Silhouette", shape, Vector3.zero, new Vector3(f.Item3, 0.9f, 0.1f), PlayerLayer);
			s.transform.localRotation = Quaternion.Euler(f.Item1, f.Item2, 0);
			s.AddComponent<PlayerCollision>();
			return s.transform;
		}).ToArray();
		var rotation = Add<PlayerRotation>(shape.gameObject, "pitch", pitch, "yaw", yaw, "roll", roll, "colliders", colliders, "aSource", Sound("Turn Sound", body));
		var player = Add<Player>(root, "exploderPrefab", exploder.transform, "playerModel", model, "aSource", Sound("Death Sound", body));
		player.PlayerDead.AddListener(hud.ShowGameOverMenu);
		var movement = root.AddComponent<PlayerMovement>();
		// A 40 by 40 slab 15 units behind the body that moves with it; on DestroyerLayer it meets
		// only side pieces.
		Add<SidePieceDestroyer>(Box("Side Piece Destroyer", body, new Vector3(0, 4.5f, -15), new Vector3(40, 40, 1), DestroyerLayer));
		var sides = Add<SidePieceSpawner>(Make("Side Pieces"), "prefabs", new[] { sidePiece.transform });
		var spawner = Add<WallSpawner>(root, "wallPrefabs", new[] { wall.transform }, "initialSpawns", new[] { Make("Wall Spawn", null, new Vector3(0, 0, 50)).transform },
			"sidePieceSpawner", sides, "playerMovement", movement);
		spawner.enabled = false; // the count-down starts it
		var road = Add<Road>(Box("Road", null, new Vector3(0, -2, 100), new Vector3(10, 0.1f, 200)), "playerMovement", movement);

		var manager = Add<GameManager>(Make("Game Manager"), "player", player, "hud", hud, "_wallsPerLevel", 10);
		manager.LevelChanged.AddListener(hud.SetLevelText);
		manager.ScoreChanged.AddListener(hud.SetScoreText);
		foreach (var reset in new Action[] { player.Reset, movement.Reset, rotation.Reset, road.Reset, sides.Reset, spawner.Reset })
			manager.NewGame.AddListener(reset);
		Clickable(Make("Retry", gameOver.transform), manager.ResetGame);
		Clickable(Make("Main Menu", gameOver.transform), hud.ShowMainMenu);
	}

	/// <summary>
	/// Each cube is a plain box at y 0, and Cubes spaces three of them at x -3, 0 and 3.
	/// </summary>
	static Transform Cube(string name, float x = 0, float z = 0) => Box(name, null, new Vector3(x, 0, z), Vector3.one).transform;
	static Transform[] Cubes() => new[] { Cube("Cube 1", -3), Cube("Cube 2"), Cube("Cube 3", 3) };
	static void SimpleTweenScene() => Add<SimpleTween>(Make("Simple Tween"), "cube", Cube("Cube"));
	static void PathTweenScene() => Add<PathTweenGUI>(Make("Path Tween"), "cube", Cube("Cube"), "optionalLookTarget", Cube("Look Target", 0, 12));
	static void TweenChainScene() => Add<TweenChainGUI>(Make("Tween Chain"), "cubes", Cubes());
	static void TweenFlowScene() => Add<TweenFlowGUI>(Make("Tween Flow"), "cubes", Cubes());
}
