using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Board = BoardManager.Board;

// The engine stand-in is one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Several tests replace this mid-test to simulate a relaunch, and Cannon reads through it, so
	/// it follows the new scene.
	/// </summary>
	GameScene scene;

	public GameTests ()
	{
		// Must run before the scene is built, so the scene starts with no coins, no unlocked
		// bodies and no collected bonus. The vibration count is static and would otherwise carry
		// over from earlier tests.
		PlayerPrefs.DeleteAll ();
		Handheld.vibrations = 0;
		scene = new GameScene ();
	}

	CarsCannon Cannon => scene.cannon;
	/// <summary>
	/// The index is the level chunk. It is looked up on every call because Restart reloads the
	/// level and makes a new ScenePrefabsManager.
	/// </summary>
	static LevelPlatform Platform (int i) => UnityEngine.Object.FindObjectOfType<ScenePrefabsManager> ().levelPlatforms [i];
	static bool Shows (Board board) => BoardManager.Instance.CurrentBoardIs (board);
	static int Coins => CurrencyManager.Instance.Coins;
	static float Pitch => FallingBallSfxManager.Instance.GetComponent<AudioSource> ().pitch;
	/// <summary>
	/// All pooled cars in child order, including inactive spares and cars already shot.
	/// </summary>
	Car[] Cars => Enumerable.Range (0, Cannon.transform.childCount).Select (i => Cannon.transform.GetChild (i).GetComponent<Car> ()).ToArray ();
	/// <summary>
	/// Active cars still lerping to their queue slot, that is, the ones waiting to be fired.
	/// </summary>
	Car[] Queued => Cars.Where (c => c.gameObject.activeSelf && c.state == Car.State.lerpToQueuePos).ToArray ();
	int Shot => Cars.Count (c => c.used);
	/// <summary>
	/// The queued car closest to the current chunk's spawn point, which is the next one to fire.
	/// First throws if nothing is queued.
	/// </summary>
	Car Front => Queued.OrderBy (c => Vector3.Distance (c.transform.position, Platform (LevelManager.currentLevelChunkID).carSpawnPoint.position)).First ();
	static Train Train => Platform (1).objects [1].transform.GetChild (0).GetComponent<Train> ();

	static void StepUntil (Func<bool> done)
	{
		// Capped at 900 frames so a condition that never comes true fails the final assert instead
		// of hanging. The condition is checked once more after the loop.
		for (int i = 0; i < 900 && !done (); i++) {
			Engine.Step ();
		}
		Assert.True (done ());
	}

	void StartRun ()
	{
		// 1.5 s is enough for the loading screen to give way to the daily bonus board. Bonus must
		// come first because play cannot be pressed while that board is up.
		Engine.Run (1.5f);
		Assert.True (scene.Press ("bonus"));
		Assert.True (scene.Press ("play"));
	}

	void FillPlatform ()
	{
		int chunk = LevelManager.currentLevelChunkID;
		// Fires one car per parking place, 0.3 s apart. It then waits until the chunk index has
		// passed its starting value and the transition has finished, so input is back on the next
		// platform.
		for (int i = 0; i < GameScene.PlacesCount; i++) {
			scene.Tap ();
			Engine.Run (0.3f);
		}
		StepUntil (() => LevelManager.currentLevelChunkID > chunk && !GameManager.Instance.transitionToAnotherPlatform);
	}

	// on platform 1, with the train stopped at x on its track across the road
	void StopTrainOnPlatform1 (float x)
	{
		StartRun ();
		FillPlatform ();
		// Train.speed = 0 freezes the train at the given local x. In these tests, x = 0 gives a
		// hit, 4 gives a near miss and -25 leaves the road clear.
		Engine.Run (2f);
		Train.speed = 0f;
		Train.transform.localPosition = new Vector3 (x, 0f, 0f);
	}

	void Crash ()
	{
		StopTrainOnPlatform1 (0f);
		scene.Tap ();
		Engine.Run (0.5f);
	}

	[Fact]
	public void StartUp_LoadsLevelAndQueueBehindLoadingScreen_ThenMenuWithBonus ()
	{
		Engine.Step ();
		Assert.True (Shows (Board.loadingScreen));
		Engine.Run (1f);
		// The whole pool of buforLength cars is created at start-up, not only the queued ones.
		Assert.Equal (Cannon.buforLength, Cars.Length);
		Assert.Equal (0, LevelManager.currentLevelChunkID);
		// Distance of each queued car behind the spawn point along z, sorted. The car at index i
		// must sit within 0.7 of i * queueCarDistance; for example, the third car (i = 2) should
		// be about 2 * queueCarDistance back.
		float[] behind = Queued.Select (c => Platform (0).carSpawnPoint.position.z - c.transform.position.z).OrderBy (z => z).ToArray ();
		Assert.Equal (Cannon.carsQueueCount, behind.Length);
		for (int i = 0; i < behind.Length; i++) {
			Assert.InRange (behind [i], i * Cannon.queueCarDistance - 0.7f, i * Cannon.queueCarDistance + 0.7f);
		}
		Engine.Run (0.5f);
		Assert.True (Shows (Board.dailyBonus));
		// Firing stays closed until the bonus is collected.
		Assert.False (Cannon.allowInput);
	}

	[Fact]
	public void DailyBonus_CollectedOnceADay_AddsCoinsShowsEffectAndOpensInput ()
	{
		Engine.Run (1.5f);
		// Play is refused while the bonus board covers the menu.
		Assert.False (scene.Press ("play"));
		Assert.True (scene.Press ("bonus"));
		Assert.Equal (100, Coins);
		Assert.True (Shows (Board.mainMenu));
		Assert.True (Cannon.allowInput);
		Assert.True (BonusEffectController.Instance.enabled);

		// A new scene without DeleteAll acts as a same-day relaunch: the saved collection
		// suppresses the board and the coins stay at 100.
		scene = new GameScene ();
		Engine.Run (2.5f);
		Assert.True (Shows (Board.mainMenu));
		Assert.True (Cannon.allowInput);
		Assert.Equal (100, Coins);
	}

	[Fact]
	public void Play_StartsTheRunOnTheGameplayBoard ()
	{
		StartRun ();
		Assert.True (Shows (Board.gameplay));
		Assert.True (GameManager.Instance.gameIsRunning);
	}

	[Fact]
	public void Shooting_SendsFrontCarThroughOpenBarrier_QueueMovesUp_ReleaseCloses ()
	{
		StartRun ();
		// Coins are hidden so that pickups do not move the shared pitch, which leaves only the
		// combo to change it.
		foreach (Coin coin in CoinsController.Instance.coins) {
			coin.Hide ();
		}
		Car front = Front;
		Input.button = true;
		Engine.Step ();
		Assert.Equal (Car.State.forward, front.state);
		Assert.True (Platform (0).szlaban.isOpen);
		Assert.Equal (Cannon.carsQueueCount, Queued.Length);
		// First shot: base pitch, combo 1, one vibration. After 0.2 s of holding, a second car
		// fires, combo 2 raises the pitch by 0.025 and there is a second vibration.
		Assert.Equal ((1f, 1, 1), (Pitch, ComboController.Instance.combo, Handheld.vibrations));
		Car next = Front;
		Engine.Run (0.2f);
		Assert.Equal ((1.025f, 2, 2), (Pitch, ComboController.Instance.combo, Handheld.vibrations));
		Assert.Equal (Car.State.forward, next.state);

		// Releasing closes the barrier and resets the combo, so the next tap starts again at pitch
		// 1.
		Input.button = false;
		Engine.Step ();
		Assert.False (Platform (0).szlaban.isOpen);
		Assert.Equal (0, ComboController.Instance.combo);
		Engine.Run (0.2f);
		scene.Tap ();
		Assert.Equal (1f, Pitch);
	}

	[Fact]
	public void TapInsideShotInterval_FiresWhenItEnds_HoldFiresOnePerInterval ()
	{
		StartRun ();
		// The second tap lands inside the shot interval and is held back; it fires once the
		// interval has run out.
		scene.Tap ();
		scene.Tap ();
		Assert.Equal (1, Shot);
		Engine.Run (Cannon.shotInterval);
		Assert.Equal (2, Shot);

		// Prefs are cleared again so the bonus board reappears and StartRun's bonus press
		// succeeds.
		PlayerPrefs.DeleteAll ();
		scene = new GameScene ();
		StartRun ();
		// Holding for 0.3 s fires two shots, one per interval.
		scene.Hold (0.3f);
		Assert.Equal (2, Shot);
	}

	[Fact]
	public void WhileBannerShows_TapsInBottomEightPercentFireNothing ()
	{
		StartRun ();
		BannerController.Instance.BannerIsShown = true;
		// With the banner up, y = 150 lies in the blocked bottom band and y = 160 just above it,
		// so the boundary lies between them.
		Input.mousePosition = new Vector3 (540f, 150f, 0f);
		scene.Tap ();
		Assert.Equal (0, Shot);
		Input.mousePosition = new Vector3 (540f, 160f, 0f);
		scene.Tap ();
		Assert.Equal (1, Shot);

		BannerController.Instance.BannerIsShown = false;
		// The 0.2 s wait lets the shot interval pass, so the last tap fails only if the band still
		// blocked it.
		Engine.Run (0.2f);
		Input.mousePosition = new Vector3 (540f, 10f, 0f);
		scene.Tap ();
		Assert.Equal (2, Shot);
	}

	[Fact]
	public void ShotCar_TurnsInAtRoadPoint_AndStopsOnSpot ()
	{
		StartRun ();
		Car car = Front;
		// Child 0 of a parking place is where the car turns in off the road, and child 1 is the
		// spot where it stops.
		Transform place = Platform (0).parking.transform.GetChild (0);
		scene.Tap ();
		StepUntil (() => car.state != Car.State.forward);
		Assert.InRange (Vector3.Distance (car.transform.position, place.GetChild (0).position), 0f, 2f);
		StepUntil (() => car.waitForExit);
		// A parked car disables its own behaviour and sits within 0.01 of the spot.
		Assert.False (car.enabled);
		Assert.InRange (Vector3.Distance (car.transform.position, place.GetChild (1).position), 0f, 0.01f);
	}

	[Fact]
	public void FullPlatform_CarsGoToNextQueue_PlatformsAheadOnAndBehindOff ()
	{
		StartRun ();
		// The platform two chunks ahead stays off until the transition starts.
		Assert.False (Platform (2).objects [0].activeSelf);
		for (int i = 0; i < GameScene.PlacesCount; i++) {
			scene.Tap ();
			Engine.Run (0.3f);
		}
		Assert.False (Cannon.allowInput);
		// Cars shot here later drive on into the next platform's queue, which the z range below
		// checks.
		Car[] parked = Cars.Where (c => c.used).ToArray ();
		StepUntil (() => GameManager.Instance.transitionToAnotherPlatform);
		Assert.True (Platform (0).platformParticles.particles.activeSelf);
		Assert.NotEqual ("", Cannon.wowTxtText.text);
		Assert.True (Platform (2).objects [0].activeSelf);
		// The transition turns on the platform two ahead and places its coins.
		Assert.Contains (CoinsController.Instance.coins, c => c.used && c.chunkID == 2);

		StepUntil (() => Cannon.allowInput);
		Assert.Equal (1, LevelManager.currentLevelChunkID);
		// Once input returns, the platform left behind is switched off and its coins are freed,
		// and the inactive spare now fits in the next queue.
		Assert.False (Platform (0).objects [0].activeSelf);
		Assert.DoesNotContain (CoinsController.Instance.coins, c => c.used && c.chunkID == 0);
		Assert.True (Cannon.IsInQueueOrQueueIsFull (Cars.First (c => !c.gameObject.activeSelf)));
		Engine.Run (2f);
		Assert.All (parked, c => Assert.InRange (c.transform.position.z, GameScene.PlatformLength - 60f, GameScene.PlatformLength + 1f));
		Assert.All (parked, c => Assert.Equal (Car.State.lerpToQueuePos, c.state));
	}

	[Fact]
	public void TrainHit_ExplodesAndEndsRun_PassingCloseIsANearMiss ()
	{
		// With the train at 4 the car passes close: the near-miss banner slides in and the run
		// goes on.
		StopTrainOnPlatform1 (4f);
		GuiRectAnim nearMiss = NearMissAnimManager.Instance.nearMissAnim;
		scene.Tap ();
		Engine.Run (1f);
		Assert.Equal (nearMiss.shownPos, nearMiss.transform.localPosition);
		Assert.True (GameManager.Instance.gameIsRunning);

		// With the train moved onto the crossing, the next car is hit, which explodes it, ends the
		// run, opens the continue popup and resets both the combo and the banner.
		Train.transform.localPosition = new Vector3 (0f, 0f, 0f);
		Engine.Run (1f);
		scene.Tap ();
		Engine.Run (0.5f);
		Assert.True (ExplosionManager.Instance.explosion.activeSelf);
		Assert.True (Shows (Board.continueGamePopup));
		Assert.False (GameManager.Instance.gameIsRunning);
		Assert.Equal (0, ComboController.Instance.combo);
		Assert.Equal (nearMiss.hiddenPos, nearMiss.transform.localPosition);
	}

	[Fact]
	public void Continue_GivesBackCrashedCarsPlaces_AndOpensInput ()
	{
		StopTrainOnPlatform1 (0f);
		int parked = Cannon.GetParkedCars ();
		Transform firstPlace = Platform (1).parking.GetTargetParkingPlaceTrans (0);
		scene.Tap ();
		Engine.Run (0.5f);
		// The crashed car's place is consumed, so the first target moves on.
		Assert.NotSame (firstPlace, Platform (1).parking.GetTargetParkingPlaceTrans (0));

		// The train is taken off the crossing before continuing, then Continue restores the parked
		// count and gives the first place back.
		Train.transform.localPosition = new Vector3 (-25f, 0f, 0f);
		Assert.True (scene.Press ("continue"));
		Assert.True (Shows (Board.gameplay));
		Assert.True (GameManager.Instance.gameIsRunning);
		Assert.Equal (parked, Cannon.GetParkedCars ());
		Assert.Same (firstPlace, Platform (1).parking.GetTargetParkingPlaceTrans (0));
		Engine.Run (1f);
		Assert.True (Cannon.allowInput);
	}

	[Fact]
	public void LastPlatformFull_WinsTheRun ()
	{
		// The road is left clear, so platforms 1 and 2 fill without a crash. Every place on every
		// platform ends up parked and the run is won.
		StopTrainOnPlatform1 (-25f);
		FillPlatform ();
		FillPlatform ();
		Assert.True (GameManager.Instance.gameWin);
		Assert.False (GameManager.Instance.gameIsRunning);
		Assert.True (Shows (Board.resultScreen));
		Assert.True (Platform (2).platformParticles.particles.activeSelf);
		Assert.Equal (GameScene.PlatformsCount * GameScene.PlacesCount, Cannon.GetParkedCars ());
	}

	[Fact]
	public void Restart_TakesCarsOff_ClearsSkidmarks_ReloadsLevelToMainMenu ()
	{
		Crash ();
		ScenePrefabsManager level = UnityEngine.Object.FindObjectOfType<ScenePrefabsManager> ();
		// A skidmark is added by hand so that clearing can be seen on restart.
		Skidmarks.Instance.marks.Add (new Vector3 ());
		Assert.True (scene.Press ("restart"));
		Assert.All (Cars, c => Assert.False (c.gameObject.activeSelf));
		Assert.Empty (Skidmarks.Instance.marks);
		Assert.True (Shows (Board.mainMenu));
		Engine.Run (1f);
		// After 1 s the level has been reloaded: a new ScenePrefabsManager, chunk 0 and a full
		// queue. Play is allowed because the bonus was already taken.
		Assert.NotSame (level, UnityEngine.Object.FindObjectOfType<ScenePrefabsManager> ());
		Assert.Equal (0, LevelManager.currentLevelChunkID);
		Assert.Equal (Cannon.carsQueueCount, Queued.Length);
		Assert.True (scene.Press ("play"));
	}

	[Fact]
	public void Coins_TakenByDrivingCarTimesItsMultiplier_ChunkEndCoinsInTurn ()
	{
		// Unlocks the second body, whose cars carry a multiplier of 2.
		PlayerPrefs.SetInt ("CarUnlocked1", 1);
		scene = new GameScene ();
		StartRun ();
		Car car = Front;
		int start = Coins;
		scene.Tap ();
		// The first coin pays the car's multiplier and the second pays ten times it, which gives
		// 11x in total. Each pickup raises the pitch by 0.0025.
		StepUntil (() => Coins > start);
		Assert.Equal (start + car.CoinMultiplier, Coins);
		float pitch = Pitch;
		StepUntil (() => Coins > start + car.CoinMultiplier);
		Assert.Equal (start + 11 * car.CoinMultiplier, Coins);
		Assert.Equal (pitch + 0.0025f, Pitch, 4);
		// The x10 coin's child 1 is its floating text. It rises after 0.5 s, and the coin is gone
		// 2.5 s after pickup.
		Coin x10 = CoinsController.Instance.coins.First (c => c.transform.GetChild (1).GetComponent<TextMesh> ().text == "+" + 10 * car.CoinMultiplier);
		float y = x10.transform.GetChild (1).position.y;
		Engine.Run (0.5f);
		Assert.True (x10.transform.GetChild (1).position.y > y);
		Engine.Run (2f);
		Assert.False (x10.gameObject.activeSelf);

		// Two more cars complete the platform. During the transition the chunk-end coins pay one
		// at a time, about 0.1 s apart.
		scene.Tap ();
		Engine.Run (0.3f);
		scene.Tap ();
		StepUntil (() => GameManager.Instance.transitionToAnotherPlatform);
		start = Coins;
		Engine.Run (0.12f);
		Assert.Equal (start + 1, Coins);
		Engine.Run (0.1f);
		Assert.Equal (start + 2, Coins);

		// a coin placed again while its "+1" still rises stays in place
		Coin rising = CoinsController.Instance.coins.First (c => c.gameObject.activeSelf && !c.used);
		rising.Init (Platform (2).coinPointsX1 [0], false, 2);
		Engine.Run (2f);
		Assert.True (rising.gameObject.activeSelf);
	}

	[Fact]
	public void CarBodies_RandomUnlockedBodyPerCar_ColliderFitted ()
	{
		Engine.Run (1f);
		// With nothing unlocked, every car gets the multiplier-1 body.
		Assert.All (Cars, c => Assert.Equal (1, c.CoinMultiplier));

		PlayerPrefs.SetInt ("CarUnlocked1", 1);
		scene = new GameScene ();
		Engine.Run (1f);
		// Both unlocked bodies appear across the pool. Each car has exactly one body, and its
		// capsule collider is copied from that body.
		Assert.Equal (new[] { 1, 2 }, Cars.Select (c => c.CoinMultiplier).Distinct ().OrderBy (m => m));
		Assert.All (Cars, car => {
			Assert.Equal (1, car.body.childCount);
			CarBody body = car.body.GetChild (0).GetComponent<CarBody> ();
			CapsuleCollider collider = car.GetComponent<CapsuleCollider> ();
			Assert.Equal ((body.myCoinMultiplier, body.capsuleColliderRadius, body.capsuleColliderHeight, body.capsuleColliderCenterZ),
				(car.CoinMultiplier, collider.radius, collider.height, collider.center.z));
		});
	}

	[Fact]
	public void Boards_PopupOverBoardBeneath_Controls_ImmediateAndDimmerless ()
	{
		Engine.Run (2f);
		BoardManager boards = BoardManager.Instance;
		BoardAnim popup = boards.boards [(int)Board.continueGamePopup];
		// After 2 s the daily bonus popup is shown over the main menu.
		Assert.True (boards.boards [(int)Board.mainMenu].isShown);
		Assert.True (boards.boards [(int)Board.dailyBonus].isShown);

		// A popup over gameplay keeps gameplay active and hides the other popup. Its dimmer is at
		// 0.6 alpha.
		boards.ShowBoard (Board.gameplay);
		boards.ShowBoard (Board.continueGamePopup);
		Engine.Run (1f);
		Assert.True (boards.boards [(int)Board.gameplay].gameObject.activeSelf);
		Assert.False (boards.boards [(int)Board.dailyBonus].gameObject.activeSelf);
		Assert.Equal (0.6f, popup.guiImageAnims [0].GetComponent<UnityEngine.UI.Image> ().color.a, 3);

		// Hiding the controls turns off only the control elements; the popup itself stays shown.
		boards.HideControlls ();
		Engine.Run (1f);
		Assert.False (popup.controllsAnims [0].gameObject.activeSelf);
		Assert.True (popup.isShown);
		boards.ShowControlls ();
		Engine.Run (1f);
		Assert.True (popup.controllsAnims [0].gameObject.activeSelf);

		// HideWithoutDimmers deactivates the popup but leaves its dimmer image active.
		popup.HideWithoutDimmers ();
		Engine.Run (1f);
		Assert.False (popup.gameObject.activeSelf);
		Assert.True (popup.guiImageAnims [0].gameObject.activeSelf);

		BoardAnim shop = boards.boards [(int)Board.shop];
		// ShowWithoutAnim jumps straight to the shown position, and HideImmediately deactivates at
		// once.
		shop.ShowWithoutAnim ();
		Assert.Equal (shop.guiRectAnims [0].shownPos, shop.transform.localPosition);
		shop.HideImmediately ();
		Assert.False (shop.gameObject.activeSelf);
	}

	[Fact]
	public void BonusEffect_SlidesAcrossAndStops ()
	{
		Engine.Step ();
		BonusEffectController effect = BonusEffectController.Instance;
		Transform stripe = effect.transform.GetChild (0);
		// The stripe waits at -2000, is near the centre 0.5 s after Show, then ends at 2000 and
		// disables the controller by 1.1 s.
		Assert.Equal (-2000f, stripe.localPosition.x);
		effect.Show ();
		Engine.Run (0.5f);
		Assert.InRange (stripe.localPosition.x, -100f, 100f);
		Engine.Run (0.6f);
		Assert.Equal (2000f, stripe.localPosition.x);
		Assert.False (effect.enabled);
	}

	[Fact]
	public void ButtonShine_CrossesTheButtonAfterItsInterval ()
	{
		Engine.Run (1.3f);
		ButtonShine shine = UnityEngine.Object.FindObjectOfType<ButtonShine> ();
		Transform light = shine.transform.GetChild (0);
		// The light rests at pos0 until the interval elapses; 0.2 s later it is strictly between
		// the two ends, with a 1-unit margin.
		Assert.Equal (shine.pos0, light.localPosition);
		Engine.Run (shine.interval + 0.2f);
		Assert.InRange (light.localPosition.x, shine.pos0.x + 1f, shine.pos1.x - 1f);
	}

	[Fact]
	public void Brick_EKeyDetonatesBombs_PushingBodiesInRadius ()
	{
		// Built from bare objects, with no scene parts. The MeshRenderer lets MarkAsBomb colour
		// the bomb red.
		Brick bomb = new GameObject ("Bomb").AddComponent<Brick> ();
		bomb.gameObject.AddComponent<MeshRenderer> ();
		Brick plain = new GameObject ("Brick").AddComponent<Brick> ();
		GameObject near = new GameObject ("Near");
		near.transform.position = new Vector3 (2f, 0f, 0f);
		near.AddComponent<CapsuleCollider> ();
		Rigidbody body = near.AddComponent<Rigidbody> ();
		bomb.MarkAsBomb ();
		Assert.Equal (Color.red, bomb.GetComponent<Renderer> ().material.color);

		// E detonates only bricks marked as bombs, and the body 2 units away along +x is pushed in
		// +x.
		Input.PressKey (KeyCode.E);
		Engine.Step ();
		Assert.False (bomb.gameObject.activeSelf);
		Assert.True (plain.gameObject.activeSelf);
		Assert.True (body.velocity.x > 0f);
	}

	[Fact]
	public void PublicCalls_CameraTargetsCentresRoadInAndPooledCars ()
	{
		Engine.Run (1f);
		Assert.Same (Platform (0).transform, Cannon.CurrentCameraTarget);
		Assert.Same (Platform (1).transform, Cannon.NextCameraTarget);
		Assert.Equal (new Vector3 (0f, 360f, GameScene.PlatformLength), Cannon.GetSceneCenterPos ());
		Assert.Equal (new Vector3 (0f, 15f, 2 * GameScene.PlatformLength + 28f - 14f), Cannon.GetFinalCenterPos ());
		Assert.False (Cannon.LastChunk ());
		Car first = Cannon.GetCar ();
		Assert.NotSame (first, Cannon.GetCar ());
		// Calls made so far number buforLength (two before the loop plus buforLength - 2 inside
		// it), so the next call wraps round to the first car.
		for (int i = 2; i < Cannon.buforLength; i++) {
			Cannon.GetCar ();
		}
		Assert.Same (first, Cannon.GetCar ());
		Cannon.DisableRoadInForFirstPlatform ();
		Assert.False (Platform (0).roadIn.gameObject.activeSelf);
		Assert.False (Platform (0).szlaban.gameObject.activeSelf);
	}

	[Fact]
	public void QueuedOrFull_TrueForQueuedCarOrFullQueue_AddToNextQueueFillsThenDisables ()
	{
		StartRun ();
		Car[] spare = Cars.Where (c => !c.gameObject.activeSelf).ToArray ();
		// Before the transition, a spare reports true only because the queue is full; afterwards
		// the next queue has room and it reports false.
		Assert.True (Cannon.IsInQueueOrQueueIsFull (Front));
		Assert.True (Cannon.IsInQueueOrQueueIsFull (spare [0]));
		for (int i = 0; i < GameScene.PlacesCount; i++) {
			scene.Tap ();
			Engine.Run (0.3f);
		}
		StepUntil (() => GameManager.Instance.transitionToAnotherPlatform);
		Assert.False (Cannon.IsInQueueOrQueueIsFull (spare [0]));

		// Filling the next queue, re-adding a car already in it keeps that car active, and a car
		// offered to the full queue is disabled.
		for (int i = 0; i < Cannon.carsQueueCount; i++) {
			Cannon.AddToNextQueue (spare [i], 1);
		}
		Cannon.AddToNextQueue (spare [0], 1);
		Assert.True (spare [0].gameObject.activeSelf);
		Assert.True (Cannon.IsInQueueOrQueueIsFull (spare [Cannon.carsQueueCount]));
		Cannon.AddToNextQueue (spare [Cannon.carsQueueCount], 1);
		Assert.False (spare [Cannon.carsQueueCount].gameObject.activeSelf);
	}
}
