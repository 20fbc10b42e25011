// The host's part, as the Unity editor's scene and the player would do it: builds the game's scene
// from the game's own classes, with blank placeholders where art, sound and animations would be,
// and feeds the player's input to the frame loop of the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole playable scene in its constructor and then drives it: Tap, Hold and Press set
/// the input or call the game's button handlers, and each one advances the engine by at least one
/// step.
/// </summary>
public class GameScene {
	/// <summary>
	/// Each platform asks for 4 coins (one x1, one x10 and two chunk-end), so a load that fills
	/// chunks 0 and 1 takes 8 of the 16 pooled coins.
	/// </summary>
	public const int PlatformsCount = 3, PlacesCount = 3, CoinsPoolSize = 16;
	/// <summary>
	/// Platform i is placed at z = i * 150, so the three platforms lie at z 0, 150 and 300.
	/// </summary>
	public const float PlatformLength = 150f;

	/// <summary>
	/// Program reads this to count parked cars among the cannon's children and to show whether
	/// input is open.
	/// </summary>
	public readonly CarsCannon cannon;

	public GameScene ()
	{
		Engine.Reset ();
		Make ("Main Camera", null, 0, 60, -40).AddComponent<Camera> ();

		// Every manager lives on this one object, and each manager's Instance property finds it
		// with FindObjectOfType, so the scene must hold exactly one of each.
		GameObject managers = Make ("Managers", null);
		managers.AddComponent<GameManager> ();
		managers.AddComponent<ComboController> ();
		managers.AddComponent<CurrencyManager> ();
		managers.AddComponent<DailyBonusManager> ();
		managers.AddComponent<BannerController> ();
		managers.AddComponent<Skidmarks> ();
		managers.AddComponent<AudioSource> ();
		// PlaySound indexes clips by ClipType, so there must be one clip for coin and one for
		// shootCar, in that order.
		managers.AddComponent<FallingBallSfxManager> ().clips = new[] { new AudioClip (), new AudioClip () };
		managers.AddComponent<LevelManager> ().levelPrefab = BuildLevel ();
		// The explosion starts inactive; ExplosionManager turns it on at a crash and off again
		// after showTime.
		GameObject explosion = Make ("Explosion", null);
		explosion.SetActive (false);
		managers.AddComponent<ExplosionManager> ().explosion = explosion;
		managers.AddComponent<NearMissAnimManager> ().nearMissAnim = Panel ("NearMissText", null);

		BuildBoards ();

		GameObject bonusEffect = Make ("BonusEffect", null);
		var bonusEffectController = bonusEffect.AddComponent<BonusEffectController> ();
		bonusEffectController.anims = new AnimationCurve[2];
		// This makes two stripes, 100 units apart in y, each with a straight curve from (0, 0) to
		// (1, 1).
		for (int i = 0; i < 2; i++) {
			Make ("Stripe", bonusEffect.transform, 0, i * 100, 0);
			bonusEffectController.anims [i] = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
		}

		cannon = Make ("CarsCannon", null).AddComponent<CarsCannon> ();
		// long enough for the parked cars of three places to reach the organizer
		cannon.maxEndTransitDelay = 3.5f;
		GuiRectAnim wowTxt = Panel ("WowText", null);
		cannon.wowTxtAnim = wowTxt;
		cannon.wowTxtText = wowTxt.gameObject.AddComponent<Text> ();
		// The car is a child of the cannon, which is why Program counts parked cars among the
		// cannon's children; ShopManager.Awake hands the car on as CarsCannon.firstCarObject.
		managers.AddComponent<ShopManager> ().carObject = BuildCar (cannon.transform);

		// CoinsController only reuses the coins in this array and creates none of its own.
		var coins = new Coin[CoinsPoolSize];
		for (int i = 0; i < coins.Length; i++) {
			coins [i] = BuildCoin ();
		}
		managers.AddComponent<CoinsController> ().coins = coins;
	}

	/// <summary>
	/// The position is local, so with a null parent it is a world position.
	/// </summary>
	static GameObject Make (string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	// a screen or a text that slides in from below
	static GuiRectAnim Panel (string name, Transform parent)
	{
		var anim = Make (name, parent).AddComponent<GuiRectAnim> ();
		// shownPos is left at zero, so a panel slides between 2000 units below and its place.
		anim.hiddenPos = new Vector3 (0, -2000, 0);
		return anim;
	}

	// the ten boards in the order of BoardManager.Board; popups lie over the board beneath
	static void BuildBoards ()
	{
		var boardManager = Make ("Boards", null).AddComponent<BoardManager> ();
		// The boards are indexed by the BoardManager.Board value; OnTop and the play button below
		// rely on that order.
		boardManager.boards = new BoardAnim[10];
		for (int i = 0; i < boardManager.boards.Length; i++) {
			var board = (BoardManager.Board)i;
			GuiRectAnim panel = Panel (board.ToString (), boardManager.transform);
			BoardAnim boardAnim = panel.gameObject.AddComponent<BoardAnim> ();
			boardAnim.guiRectAnims = new[] { panel };
			boardAnim.guiImageAnims = new GuiImageAnim[0];
			boardAnim.controllsAnims = new GuiRectAnim[0];
			// Only the continue popup and the daily bonus stay over the board beneath, and only
			// they get a dimmer and a buttons panel.
			boardAnim.dontHideOther = board == BoardManager.Board.continueGamePopup || board == BoardManager.Board.dailyBonus;
			if (boardAnim.dontHideOther) {
				GameObject dimmer = Make ("Dimmer", boardManager.transform);
				dimmer.AddComponent<Image> ();
				boardAnim.guiImageAnims = new[] { dimmer.AddComponent<GuiImageAnim> () };
				boardAnim.controllsAnims = new[] { Panel ("Buttons", boardManager.transform) };
			}
			boardManager.boards [i] = boardAnim;
		}
		// The play button goes on board 0, and its shine runs from x = -200 to x = 200.
		GameObject playButton = Make ("PlayButton", boardManager.boards [0].transform);
		Make ("Shine", playButton.transform);
		ButtonShine shine = playButton.AddComponent<ButtonShine> ();
		shine.pos0 = new Vector3 (-200, 0, 0);
		shine.pos1 = new Vector3 (200, 0, 0);
	}

	// the car, with two bodies: coin multipliers 1 and 2
	static GameObject BuildCar (Transform parent)
	{
		GameObject carObject = Make ("Car", parent);
		carObject.AddComponent<CapsuleCollider> ();
		Car car = carObject.AddComponent<Car> ();
		car.carParent = Make ("CarParent", carObject.transform).transform;
		car.body = Make ("Body", car.carParent).transform;
		Transform disabledBodies = Make ("DisabledBodies", carObject.transform).transform;
		// Body 0 has multiplier 1, radius 1, height 4 and centre z 0; body 1 has multiplier 2,
		// radius 1.2, height 5 and centre z 0.1. ShopManager counts these children and unlocks
		// body 1 only if CarUnlocked1 is saved as 1.
		for (int i = 0; i < 2; i++) {
			CarBody body = Make ("Body" + i, car.body).AddComponent<CarBody> ();
			body.myCoinMultiplier = i + 1;
			body.capsuleColliderRadius = 1f + 0.2f * i;
			body.capsuleColliderHeight = 4f + i;
			body.capsuleColliderCenterZ = 0.1f * i;
			body.disabledBodyParent = disabledBodies;
		}
		return carObject;
	}

	// child 0 holds the x1 and x10 meshes, each with a white mesh child; child 1 the "+N" text
	static Coin BuildCoin ()
	{
		GameObject coinObject = Make ("Coin", null);
		// In this engine a collider touches others as a sphere, so only the radius of 1 counts for
		// pickup.
		CapsuleCollider trigger = coinObject.AddComponent<CapsuleCollider> ();
		trigger.isTrigger = true;
		trigger.radius = 1f;
		Transform meshes = Make ("Meshes", coinObject.transform).transform;
		// Meshes is made before Text, which keeps the child 0 and child 1 order that the coin's
		// layout needs.
		foreach (string mesh in new[] { "x1", "x10" }) {
			GameObject meshObject = Make (mesh, meshes);
			meshObject.AddComponent<MeshRenderer> ();
			Make ("White", meshObject.transform).AddComponent<MeshRenderer> ();
		}
		Make ("Text", coinObject.transform, 0, 2, 0).AddComponent<TextMesh> ();
		Coin coin = coinObject.AddComponent<Coin> ();
		coin.rotSpeed = new Vector3 (0, 180, 0);
		return coin;
	}

	// the level prefab: platforms in a row along z, a train on the second
	static GameObject BuildLevel ()
	{
		GameObject level = Make ("Level", null);
		var platforms = new LevelPlatform[PlatformsCount];
		for (int i = 0; i < platforms.Length; i++) {
			// The platforms are placed at z 0, 150 and 300. RoadIn lies 30 units before each
			// platform's start.
			LevelPlatform platform = platforms [i] = Make ("Platform" + i, level.transform, 0, 0, i * PlatformLength).AddComponent<LevelPlatform> ();
			Transform t = platform.transform;
			platform.carSpawnPoint = Make ("SpawnPoint", t).transform;
			platform.roadIn = Make ("RoadIn", t, 0, 0, -30).transform;

			platform.szlaban = Make ("Barrier", t, 3, 0, 6).AddComponent<Szlaban> ();
			platform.szlaban.bar = Make ("Bar", platform.szlaban.transform).transform;

			platform.parking = Make ("Parking", t).AddComponent<Parking> ();
			for (int p = 0; p < PlacesCount; p++) {
				// The places lie at z 28, 36 and 44. Each place gets RoadPoint as child 0 and Spot
				// as child 1, 8 units to the side and turned 90 degrees, which is the layout
				// Parking reads.
				Transform place = Make ("Place" + p, platform.parking.transform, 0, 0, 28 + 8 * p).transform;
				Make ("RoadPoint", place);
				Make ("Spot", place, 8, 0, 0).transform.localRotation = Quaternion.Euler (0, 90, 0);
			}

			// The organizer sits at z 56, past the last place, and carries its platform's index as
			// myChunk.
			platform.carOrganizer = Make ("CarOrganizer", t, 0, 0, 56).AddComponent<CarOrganizer> ();
			platform.carOrganizer.myChunk = i;
			CapsuleCollider organizerTrigger = platform.carOrganizer.gameObject.AddComponent<CapsuleCollider> ();
			organizerTrigger.isTrigger = true;
			organizerTrigger.radius = 5f;

			platform.platformParticles = Make ("Particles", t, 0, 5, 36).AddComponent<PlatformParticles> ();
			platform.platformParticles.particles = Make ("Effect", platform.platformParticles.transform);
			platform.platformParticles.particles.SetActive (false);

			platform.coinPointsX1 = new[] { Make ("CoinX1", t, 0, 1, 12).transform };
			platform.coinPointsX10 = new[] { Make ("CoinX10", t, 0, 1, 15).transform };
			platform.chunkEndCoinPoints = new[] { Make ("ChunkEndCoin", t, 4, 1, 32).transform, Make ("ChunkEndCoin", t, 4, 1, 40).transform };

			// Every platform has props; platform 1 also has the train's track.
			// ScenePrefabsManager.Awake switches off the objects of platform 2 until the cannon
			// turns them on.
			platform.objects = new[] { Make ("Props", t, -10, 0, 36) };
			if (i == 1) {
				platform.objects = new[] { platform.objects [0], BuildTrain (t) };
			}
		}
		// This order is the play order, and IsLastChunk compares a platform against the last
		// entry.
		level.AddComponent<ScenePrefabsManager> ().levelPlatforms = platforms;
		Engine.Prefab (level);
		return level;
	}

	// runs across the road between the barrier and the parking; a car that touches its near-miss
	// zone and not the train itself gets a near miss
	static GameObject BuildTrain (Transform platform)
	{
		GameObject track = Make ("Track", platform, 0, 0, 20);
		// The train starts at PointA's x = -25. Train.Update heads for pointB first and then turns
		// at each end.
		Train train = Make ("Train", track.transform, -25, 0, 0).AddComponent<Train> ();
		train.pointA = Make ("PointA", track.transform, -25, 0, 0).transform;
		train.pointB = Make ("PointB", track.transform, 25, 0, 0).transform;
		train.gameObject.AddComponent<CapsuleCollider> ().radius = 1.5f;
		// The near-miss zone has radius 4 against the train's 1.5, so a car reaches the zone
		// before the train's own collider.
		CapsuleCollider nearMissZone = Make ("NearMissZone", train.transform).AddComponent<CapsuleCollider> ();
		nearMissZone.isTrigger = true;
		nearMissZone.radius = 4f;
		// The track is returned rather than the train, so switching a platform's objects switches
		// the whole track.
		return track;
	}

	#region Input

	public void Tap ()
	{
		// The button is held for one step and released in the next, so the press and the release
		// land in separate steps.
		Input.button = true;
		Engine.Step ();
		Input.button = false;
		Engine.Step ();
	}

	public void Hold (float seconds)
	{
		Input.button = true;
		Engine.Run (seconds);
		// After Run the button is released for one more step, so the release is seen.
		Input.button = false;
		Engine.Step ();
	}

	// a button works only while its board is the one on top
	static bool OnTop (BoardManager.Board board)
	{
		// Both the manager's current board and that board's isShown flag must hold; the array
		// index is the enum value.
		return BoardManager.Instance.CurrentBoardIs (board) && BoardManager.Instance.boards [(int)board].isShown;
	}

	/// <summary>
	/// Returns false for an unknown name or when the button's board is not on top, and then no step
	/// runs. Restart works from both the popup and the result screen.
	/// </summary>
	public bool Press (string button)
	{
		switch (button) {
		case "play" when OnTop (BoardManager.Board.mainMenu):
			GameManager.Instance.Play ();
			break;
		case "continue" when OnTop (BoardManager.Board.continueGamePopup):
			GameManager.Instance.Continue ();
			break;
		case "restart" when OnTop (BoardManager.Board.continueGamePopup) || OnTop (BoardManager.Board.resultScreen):
			GameManager.Instance.Restart ();
			break;
		case "bonus" when OnTop (BoardManager.Board.dailyBonus):
			DailyBonusManager.Instance.Collect ();
			break;
		default:
			return false;
		}
		Engine.Step ();
		return true;
	}

	#endregion
}
