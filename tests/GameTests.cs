/*
 * Plays the game's scenes headlessly and checks what the scripts leave behind. Load resets the
 * game's static state, loads a scene directly and runs one frame so Start has run. The Touch and
 * MouseDrag helpers move a pointer in straight steps along y 360, one frame per step, before each
 * test inspects objects found by type. Scene changes requested by a click happen at the end of a
 * later frame, which is why a Frames call follows each click before the active scene is checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game keep their state in statics, as the engine does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scripts in the example host's scenes, with input fed through the stand-in's Input.
/// </summary>
public class GameTests
{
	/// <summary>
	/// The x the tests treat as the left border: the left kisser is put at -18 to be near it and at
	/// -21 to be past it.
	/// </summary>
	const float LEFT_BORDER = -20;

	/// <summary>
	/// Runs once before any test; SceneManager.LoadScene looks its builder up with a dictionary
	/// indexer, which throws KeyNotFoundException for a name that was never registered.
	/// </summary>
	static GameTests()
	{
		Scenes.Register();
	}

	/// <summary>
	/// Tests share statics, so every load first clears what an earlier test left: the mode, both
	/// chosen heads, the random seed, the mouse button and fingers 1 and 2. Without the lifts, a
	/// finger still down at the end of one test would steer the next.
	/// </summary>
	static void Load(string scene, GameState.GameMode mode = GameState.GameMode.Multiplayer)
	{
		GameState.SetGameMode(mode);
		GameState.SetLeftSprite(null);
		GameState.SetRightSprite(null);
		// A fixed seed makes anything drawn from UnityEngine.Random repeat from run to run.
		UnityEngine.Random.InitState(7);
		SceneManager.LoadScene(scene);
		Input.SetMouseButton(false);
		Input.LiftTouch(1);
		Input.LiftTouch(2);
		Frames(1);
	}

	/// <summary>
	/// Calls StartFight directly, so the fight begins without waiting out the intro texts timed in
	/// IntroSlamsItsTextsThenStartsTheFight.
	/// </summary>
	static void LoadFight(GameState.GameMode mode = GameState.GameMode.Multiplayer)
	{
		Load("level", mode);
		Find<GameManager>().StartFight();
	}

	/// <summary>
	/// Each RunFrame is a whole frame, including triggers, coroutines, destruction and a pending
	/// scene load.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>
	/// FindObjectOfType returns UnityEngine.Object, which cannot be cast straight to an
	/// unconstrained T, so the cast goes through object.
	/// </summary>
	static T Find<T>()
	{
		return (T)(object)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	/// <summary>
	/// The kisser on the right is the one whose direction is Left. First throws
	/// InvalidOperationException if neither kisser matches.
	/// </summary>
	static Kisser Kisser(bool right)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Kisser)).Cast<Kisser>().First(k => (k.direction == global::Kisser.Direction.Left) == right);
	}

	/// <summary>
	/// Moves a finger through steps + 1 positions, one frame each. For example, Touch(2, 1000, 600)
	/// gives 1000, 933.3, 866.7 and so on down to 600. Equal x and toX hold the finger still for
	/// seven frames, and the finger stays down afterwards.
	/// </summary>
	static void Touch(int finger, float x, float toX, int steps = 6)
	{
		for (int i = 0; i <= steps; i++)
		{
			Input.SetTouch(finger, new Vector2(x + (toX - x) * i / steps, 360));
			Frames(1);
		}
	}

	/// <summary>
	/// Hovers for a frame before pressing, so the press begins at x rather than at the last
	/// position. Then it drags over steps + 1 frames and releases for one more, which makes nine
	/// frames by default.
	/// </summary>
	static void MouseDrag(float x, float toX, int steps = 6)
	{
		Input.mousePosition = new Vector3(x, 360, 0);
		Frames(1);
		Input.SetMouseButton(true);
		for (int i = 0; i <= steps; i++)
		{
			Input.mousePosition = new Vector3(x + (toX - x) * i / steps, 360, 0);
			Frames(1);
		}
		Input.SetMouseButton(false);
		Frames(1);
	}

	[Fact]
	public void TitleButtonsSetTheModeAndOpenCharacterSelect()
	{
		// Each half starts in the other mode, so the asserted mode can only have come from the
		// button.
		Load("title", GameState.GameMode.Multiplayer);
		Find<TitleButtons>().ClickSolo();
		Frames(1);
		Assert.Equal(GameState.GameMode.SinglePlayer, GameState.gameMode);
		Assert.Equal("character_select", SceneManager.GetActiveScene().name);

		Load("title", GameState.GameMode.SinglePlayer);
		Find<TitleButtons>().ClickMultiplayer();
		Frames(1);
		Assert.Equal(GameState.GameMode.Multiplayer, GameState.gameMode);
		Assert.Equal("character_select", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StoppedWheelsChooseThePersonOfTheIconUnderEachPicker()
	{
		Load("character_select");
		// The 600 frames give the wheels time to stop. The nearest icon image to each picker must
		// carry that person's sprite name with an icon_ prefix, and the picker's renderer must
		// show the same sprite.
		Frames(600);
		var icons = UnityEngine.Object.FindObjectsOfType(typeof(Image)).Cast<Image>();
		foreach (SpritePicker picker in UnityEngine.Object.FindObjectsOfType(typeof(SpritePicker)))
		{
			Vector3 at = picker.transform.position;
			Image under = icons.OrderBy(i => (i.transform.position - at).magnitude).First();
			Assert.Equal(under.sprite.name, "icon_" + picker.GetCurrentSprite().name);
			Assert.Same(picker.GetCurrentSprite(), picker.spriteChanger.renderer.sprite);
		}
	}

	[Fact]
	public void WheelsWrapAroundWhenDraggedFarEitherWay()
	{
		Load("character_select");
		var wheel = Find<SpriteWheel>();
		wheel.BeginDrag();
		foreach (int direction in new[] { 1, -1 })
		{
			// Moves the mouse 37 units per frame for 100 frames, 3700 in all, first up and then
			// back down. After each direction, some icon must still lie within 50 units of the
			// wheel centre in y.
			for (int i = 0; i < 100; i++)
			{
				Input.mousePosition += new Vector3(0, 37 * direction, 0);
				Frames(1);
			}
			float nearest = wheel.GetComponentsInChildren<Image>().Min(image => Math.Abs(image.transform.position.y - wheel.transform.position.y));
			Assert.True(nearest <= 50, "no icon within the wheel: " + nearest);
		}
	}

	[Fact]
	public void StartStoresBothHeadsAndTheFightShowsThemSplit()
	{
		Load("character_select");
		Frames(600);
		var start = Find<StartGameButton>();
		Sprite right = start.rightPicker.GetCurrentSprite();
		start.Click();
		Frames(1);
		// In two-player mode only the right head is checked from the picker; the single-player
		// half checks that the right head still comes from the picker's mappings.
		Assert.Same(right, GameState.rightSprite);

		Load("character_select", GameState.GameMode.SinglePlayer);
		Frames(600);
		start = Find<StartGameButton>();
		Sprite left = start.leftPicker.GetCurrentSprite();
		start.Click();
		// Two frames: one for the click's scene load and one for the new scene's Start.
		Frames(2);
		Assert.Equal("level", SceneManager.GetActiveScene().name);
		Assert.Same(left, GameState.leftSprite);
		Assert.Contains(GameState.rightSprite, start.rightPicker.spriteMappings.Select(m => m.personSprite));

		var orders = new int[2, 2];
		foreach (bool isRight in new[] { false, true })
		{
			Sprite chosen = isRight ? GameState.rightSprite : left;
			Assert.Same(chosen, Kisser(isRight).GetComponentInChildren<HeadLoader>().GetComponent<SpriteRenderer>().sprite);
			foreach (HeadSplitter half in Kisser(isRight).GetComponentsInChildren<HeadSplitter>())
			{
				Sprite shown = half.GetComponent<SpriteRenderer>().sprite;
				// Each half keeps the head's texture and half its height. The top half starts at
				// height / 2 with pivot y 0, and the bottom half starts at 0 with pivot y 1.
				// orders is indexed by side (left 0, right 1) and by half (top 0, bottom 1).
				Assert.Same(chosen.texture, shown.texture);
				Assert.Equal(chosen.rect.height / 2, shown.rect.height);
				Assert.Equal(half.isTop ? chosen.rect.height / 2 : 0, shown.rect.y);
				Assert.Equal(half.isTop ? 0 : 1, shown.pivot.y);
				orders[isRight ? 1 : 0, half.isTop ? 0 : 1] = half.GetComponent<SpriteRenderer>().sortingOrder;
			}
		}
		// Tops sort at ±3 and bottoms at ±1; the left top and the right bottom share a side.
		Assert.Equal(3, Math.Abs(orders[0, 0]));
		Assert.Equal(-orders[0, 0], orders[1, 0]);
		Assert.Equal(-orders[0, 1], orders[1, 1]);
		Assert.Equal(Math.Sign(orders[0, 0]), Math.Sign(orders[1, 1]));
	}

	[Fact]
	public void IntroSlamsItsTextsThenStartsTheFight()
	{
		Load("level");
		var intro = UnityEngine.Object.FindObjectsOfType(typeof(TextSlammer)).Cast<TextSlammer>().First(t => t.enabled);
		Assert.Equal("READY?", intro.targetText.text);
		// A drag during the intro must already bend the left tongue, yet the left kisser must stay
		// at x -8.
		MouseDrag(300, 700);
		Assert.True(Kisser(false).GetTongue().horizontal > 0.6f);
		Assert.Equal(-8, Kisser(false).transform.position.x);
		Frames(150);
		Assert.Equal("KISS!", intro.targetText.text);
		Assert.False(GameManager.started);
		// The last text lingers for lastLingerTime, 1.2 s, not lingerTime.
		Frames(75);
		Assert.True(GameManager.started);
	}

	[Fact]
	public void DraggingMovesTheTonguesOfTheSidesTouched()
	{
		LoadFight();
		// The left half of the screen steers the left kisser. The untouched side keeps its target
		// at x 0.5.
		MouseDrag(300, 700);
		Assert.True(Kisser(false).GetTongue().GetTargetPosition().x > 0.6f);
		Assert.Equal(0.5f, Kisser(true).GetTongue().GetTargetPosition().x);

		LoadFight();
		// Finger 2 is first held still at 1000 so that its later drag to 600 starts from there;
		// finger 1 stays down at 300 on the left.
		Touch(1, 300, 300);
		Touch(2, 1000, 1000);
		Touch(2, 1000, 600);
		Assert.True(Kisser(true).GetTongue().GetTargetPosition().x > 0.6f);
		Assert.Equal(0.5f, Kisser(false).GetTongue().GetTargetPosition().x);

		// In single-player every finger steers the left side.
		LoadFight(GameState.GameMode.SinglePlayer);
		// Disabled so the opponent's own strokes cannot move the right tongue while the finger on
		// the right half is checked.
		Find<AIController>().enabled = false;
		Touch(1, 1000, 1000);
		Touch(1, 1000, 1200);
		Assert.True(Kisser(false).GetTongue().GetTargetPosition().x > 0.6f);
		Assert.Equal(0.5f, Kisser(true).GetTongue().GetTargetPosition().x);
	}

	[Fact]
	public void TongueSegmentsAreColouredAndLieBetweenBaseAndTip()
	{
		Load("level");
		foreach (bool isRight in new[] { false, true })
		{
			var renderer = Kisser(isRight).GetComponentInChildren<TongueRendererSimple>();
			GameObject[] segments = Kisser(isRight).GetTongue().GetSegments();
			Assert.Equal(renderer.numSegments, segments.Length);
			float low = Math.Min(renderer.tongueBase.position.x, renderer.tongueTip.position.x);
			float high = Math.Max(renderer.tongueBase.position.x, renderer.tongueTip.position.x);
			foreach (GameObject segment in segments)
			{
				SpriteRenderer colored = segment.GetComponent<TongueSegment>().coloredTongueSprite;
				Assert.Same(segment, colored.gameObject);
				Assert.Equal(renderer.tongueColor, colored.color);
				// The 0.01 margin allows for float rounding when a segment sits at the base or the
				// tip.
				Assert.InRange(segment.transform.position.x, low - 0.01f, high + 0.01f);
			}
		}
	}

	[Fact]
	public void ReachingIntoTheOtherTonguePushesTheOtherKisserBack()
	{
		LoadFight();
		Input.SetTouch(1, new Vector2(300, 360));
		Input.SetTouch(2, new Vector2(980, 360));
		// Both fingers stroke inward by 30 per frame: finger 1 goes from 300 to 480 and finger 2
		// from 980 to 800. Thirty idle frames then let the tongues meet before the contact is
		// asserted.
		for (int i = 1; i <= 6; i++)
		{
			Input.SetTouch(1, new Vector2(300 + i * 30, 360));
			Input.SetTouch(2, new Vector2(980 - i * 30, 360));
			Frames(1);
		}
		Frames(30);
		Assert.True(Kisser(false).IsHittingTongue());
		float rightX = Kisser(true).transform.position.x;
		// Finger 1 keeps pushing from 480 to 720, and the right kisser must end up more than 0.5
		// further right.
		Touch(1, 480, 720);
		Frames(30);
		Assert.True(Kisser(true).transform.position.x > rightX + 0.5f);
	}

	[Fact]
	public void KissersNeverCloseInPastTheirClosestDistance()
	{
		LoadFight();
		float closest = float.MaxValue;
		// There are 20 strokes. Each lifts both fingers for a frame, then moves finger 1 from 300
		// to 600 and finger 2 from 980 to 680. The smallest gap seen between the kissers must lie
		// in 10 to 14.
		for (int stroke = 0; stroke < 20; stroke++)
		{
			Input.LiftTouch(1);
			Input.LiftTouch(2);
			Frames(1);
			for (int i = 0; i < 6; i++)
			{
				Input.SetTouch(1, new Vector2(300 + i * 60, 360));
				Input.SetTouch(2, new Vector2(980 - i * 60, 360));
				Frames(1);
				closest = Math.Min(closest, Kisser(true).transform.position.x - Kisser(false).transform.position.x);
			}
		}
		Assert.InRange(closest, 10f, 14f);
	}

	[Fact]
	public void AKisserNearItsBorderShakesSweatsAndGroans()
	{
		LoadFight();
		Kisser kisser = Kisser(false);
		// Two units inside the border and still drifting outward. After ten frames the kisser must
		// shake, show sweat drops with Rigidbody2D bodies and play the groan clip at index 3.
		kisser.transform.position = new Vector3(LEFT_BORDER + 2, 0, 0);
		kisser.velocity = new Vector2(-0.2f, 0);
		Frames(10);
		Assert.True(kisser.GetComponentInChildren<Shaker>().shakiness > 0);
		Assert.True(kisser.GetComponentInChildren<SweatField>().enabled);
		Assert.True(kisser.GetComponentInChildren<SweatField>().GetComponentsInChildren<Rigidbody2D>().Length > 0);
		Assert.True(kisser.groanSource.isPlaying);
		Assert.Same(kisser.groanSounds[3], kisser.groanSource.clip);

		// Moving it back to -8 must turn the sweat off within a single frame.
		kisser.transform.position = new Vector3(-8, 0, 0);
		Frames(1);
		Assert.False(kisser.GetComponentInChildren<SweatField>().enabled);
	}

	[Fact]
	public void GroanClipsFollowTheDistanceToTheBorder()
	{
		Load("level");
		Kisser kisser = Kisser(false);
		foreach (var (distance, clip) in new[] { (0.6f, 0), (0.35f, 1), (0.2f, 2), (0.05f, 3) })
		{
			// The 60 frames between calls space the groans apart. Smaller distances must pick
			// later clips: 0.6 gives 0 and 0.05 gives 3.
			Frames(60);
			kisser.PlayGroan(distance);
			Assert.Same(kisser.groanSounds[clip], kisser.groanSource.clip);
		}
		// A distance within 0.1 of the last groan starts none.
		Frames(60);
		kisser.PlayGroan(0.1f);
		Assert.False(kisser.groanSource.isPlaying);
	}

	[Fact]
	public void CrossingABorderEndsTheRoundAndTheButtonsFollow()
	{
		LoadFight();
		// One unit past the left border. A single frame must end the round, disable both
		// controllers and set each kisser's state.
		Kisser(false).transform.position = new Vector3(LEFT_BORDER - 1, 0, 0);
		Frames(1);
		var manager = Find<GameManager>();
		Assert.True(GameManager.IsDone());
		Assert.Equal("RIGHT PLAYER\nWINS THE KISS", manager.winText.targetText.text);
		Assert.Equal(global::Kisser.State.Dead, Kisser(false).GetState());
		Assert.Equal(global::Kisser.State.Won, Kisser(true).GetState());
		Assert.False(Find<TouchController>().enabled);
		Assert.False(Find<AIController>().enabled);
		// The buttons must still be locked 110 frames after the end and unlocked after 125.
		Frames(110);
		Assert.False(manager.buttonGroup.interactable);
		Frames(15);
		Assert.True(manager.buttonGroup.interactable);

		manager.Rematch();
		Frames(1);
		// Rematch reloads the level, so a new GameManager must replace the old one.
		Assert.NotSame(manager, Find<GameManager>());
		Assert.Equal("level", SceneManager.GetActiveScene().name);
		Find<GameManager>().GoToCharacterSelect();
		Frames(1);
		Assert.Equal("character_select", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheRightBorderGivesTheRoundToTheLeftAndWinsTheTieToo()
	{
		LoadFight();
		Kisser(true).transform.position = new Vector3(21, 0, 0);
		Frames(1);
		Assert.Equal("LEFT PLAYER\nWINS THE KISS", Find<GameManager>().winText.targetText.text);
		Assert.Equal(global::Kisser.State.Won, Kisser(false).GetState());

		LoadFight();
		Kisser(true).transform.position = new Vector3(21, 0, 0);
		// Both kissers are past their borders in the same frame, and the left player must still
		// win.
		Kisser(false).transform.position = new Vector3(-21, 0, 0);
		Frames(1);
		Assert.Equal("LEFT PLAYER\nWINS THE KISS", Find<GameManager>().winText.targetText.text);
	}

	[Fact]
	public void TheOpponentBeatsAnIdlePlayerAndSitsOutTwoPlayerGames()
	{
		LoadFight(GameState.GameMode.SinglePlayer);
		// An idle player must lose to the single-player opponent within 600 frames.
		Frames(600);
		Assert.True(GameManager.IsDone());
		Assert.Equal("RIGHT PLAYER\nWINS THE KISS", Find<GameManager>().winText.targetText.text);

		// It strokes no harder than a finger: a player who keeps stroking forward fast beats it.
		LoadFight(GameState.GameMode.SinglePlayer);
		for (int i = 0; i < 100 && !GameManager.IsDone(); i++)
		{
			// Each four-step drag takes seven frames, and the drags stop as soon as the round
			// ends.
			MouseDrag(300, 700, 4);
		}
		Assert.Equal(global::Kisser.State.Won, Kisser(false).GetState());

		LoadFight();
		// In two-player mode nothing may move the right kisser: after 300 frames it must still be
		// at x 8 with its tongue target at the centre.
		Frames(300);
		Assert.Equal(8, Kisser(true).transform.position.x);
		Assert.Equal(new Vector2(0.5f, 0.5f), Kisser(true).GetTongue().GetTargetPosition());
	}

	[Fact]
	public void KeyPWritesTheScreenshotThatItNames()
	{
		Load("title");
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured to read the path that the p key prints.
		Console.SetOut(output);
		Input.PressKey("p");
		Frames(1);
		// Restored before the assertions, so a failing assertion still leaves later output on the
		// real console.
		Console.SetOut(console);
		string name = output.ToString().Split("Screenshot saved to ")[1].Trim();
		Assert.True(File.Exists(name));
		File.Delete(name);
	}
}
