// Example host: the three scenes of the game, built in code in place of the engine's scene files,
// with the scripts' public fields set as the editor would. Sprites are blank placeholders with
// names, and audio clips are names with a length.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The order sets the icons in both wheels and in the picker mappings: icon i maps to person i.
	/// </summary>
	static readonly string[] people = { "ann", "bob", "cat", "dan" };

	/// <summary>
	/// These names are the ones that LoadScene in Program and LoadLevel in GameState use.
	/// </summary>
	public static void Register()
	{
		Add("title", BuildTitle);
		Add("character_select", BuildCharacterSelect);
		Add("level", BuildLevel);
	}

	static void Add(string name, Action build)
	{
		// The scene line is printed before the build, so the output shows each load.
		SceneManager.RegisterScene(name, () =>
		{
			Console.WriteLine("scene: " + name);
			build();
		});
	}

	/// <summary>
	/// With a null parent, x and y are world positions; otherwise they are local to the parent, set
	/// after SetParent. Passing RectTransform gives the object that transform type instead of
	/// adding it as a component.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
	{
		var gameObject = new GameObject(name, components);
		gameObject.transform.SetParent(parent, false);
		gameObject.transform.localPosition = new Vector3(x, y, 0);
		return gameObject;
	}

	static Sprite Blank(string name, int width = 100, int height = 100)
	{
		// The texture carries the name too, since PrintStatus prints a head's sprite.texture.name.
		var texture = new Texture2D(width, height) { name = name };
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
		sprite.name = name;
		return sprite;
	}

	static AudioClip[] Clips(string name, int count, float length)
	{
		// Names get the index appended: Clips("smooch", 3, 0.4f) gives smooch0, smooch1 and
		// smooch2, each 0.4 long.
		return Enumerable.Range(0, count).Select(i => new AudioClip(name + i, length)).ToArray();
	}

	static void Camera(float size)
	{
		// Orthographic size is half the view height in world units: on the 720 pixel screen, size
		// 5 gives 72 pixels a unit and size 360 gives one pixel a unit.
		Make("camera", null, 0, 0, typeof(Camera)).GetComponent<Camera>().orthographicSize = size;
	}

	static void BuildTitle()
	{
		Camera(5);
		Make("title buttons", null, 0, 0, typeof(TitleButtons), typeof(SixtyFPSer), typeof(SceneSeed), typeof(Screeny));
		var logo = Make("logo", null, 0, 2, typeof(SpriteRenderer), typeof(SpriteCycler)).GetComponent<SpriteCycler>();
		logo.sprites = new[] { Blank("logo_a"), Blank("logo_b") };
		logo.changeDelay = 1;
		logo.renderer = logo.GetComponent<SpriteRenderer>();
		var background = Make("background", null, 0, 0, typeof(SpriteRenderer), typeof(RandomSpritePicker), typeof(ParallaxObject));
		background.GetComponent<RandomSpritePicker>().sprites = new[] { Blank("sky_day"), Blank("sky_night") };
		background.GetComponent<ParallaxObject>().distance = 0.5f;
	}

	static void BuildCharacterSelect()
	{
		// Size 360 makes a world unit one pixel, so world x -300 is screen x 340, half the 1280
		// width minus 300.
		Camera(360);
		Sprite[] icons = people.Select(p => Blank("icon_" + p)).ToArray();
		Sprite[] persons = people.Select(p => Blank(p, 200, 200)).ToArray();
		// AsPrefab takes the template out of the scene, so lookups see only its clones; its 100
		// unit square rect is centered, with a collider of radius 40 inside it.
		var iconTemplate = Make("icon", null, 0, 0, typeof(RectTransform), typeof(Image), typeof(CircleCollider2D)).AsPrefab();
		((RectTransform)iconTemplate.transform).rect = new Rect(-50, -50, 100, 100);
		iconTemplate.GetComponent<CircleCollider2D>().radius = 40;

		var pickers = new List<SpritePicker>();
		// Left comes first, so pickers[0] is the left picker, as the start button expects.
		foreach (var side in new[] { ("left", -300f), ("right", 300f) })
		{
			// The wheel rect is 100 wide and 300 tall, centered on the wheel's position.
			var wheel = Make(side.Item1 + " wheel", null, side.Item2, 0, typeof(RectTransform), typeof(SpriteWheel));
			((RectTransform)wheel.transform).rect = new Rect(-50, -150, 100, 300);
			wheel.GetComponent<SpriteWheel>().sprites = icons;
			wheel.GetComponent<SpriteWheel>().spriteTemplate = iconTemplate;

			// The person shows at y 250; its hiding place at y 600 lies above the view, whose top
			// edge is at y 360.
			var person = Make(side.Item1 + " person", null, side.Item2, 250, typeof(SpriteRenderer));
			var changer = Make(side.Item1 + " changer", null, 0, 0, typeof(ShySpriteChanger)).GetComponent<ShySpriteChanger>();
			changer.targetTransform = person.transform;
			changer.hidingPlace = Make(side.Item1 + " hiding place", null, side.Item2, 600).transform;
			changer.renderer = person.GetComponent<SpriteRenderer>();
			changer.moveSpeed = 3000;

			// The picker sits on the wheel's center with a small collider of radius 10 and starts
			// with no overlaps.
			var picker = Make(side.Item1 + " picker", null, side.Item2, 0, typeof(CircleCollider2D), typeof(AudioSource), typeof(SpritePicker));
			picker.GetComponent<CircleCollider2D>().radius = 10;
			picker.GetComponent<AudioSource>().clip = new AudioClip("pick", 0.2f);
			var spritePicker = picker.GetComponent<SpritePicker>();
			spritePicker.spriteChanger = changer;
			// Pairs by index, so icon_bob maps to the bob sprite.
			spritePicker.spriteMappings = icons.Select((icon, i) => new SpritePicker.SpritePickerMapping { iconSprite = icon, personSprite = persons[i] }).ToArray();
			spritePicker.overlappings = new List<Collider2D>();
			pickers.Add(spritePicker);
		}

		var start = Make("start button", null, 0, -300, typeof(StartGameButton)).GetComponent<StartGameButton>();
		start.leftPicker = pickers[0];
		start.rightPicker = pickers[1];
	}

	static TextSlammer Slammer(string name, string[] texts)
	{
		// Each slammer starts at y 5 with its own Text as target; a fresh onFinish lets BuildLevel
		// add listeners.
		var slammer = Make(name, null, 0, 5, typeof(Text), typeof(TextSlammer)).GetComponent<TextSlammer>();
		slammer.texts = texts;
		slammer.targetText = slammer.GetComponent<Text>();
		slammer.minScale = 3;
		slammer.maxScale = 1;
		slammer.onFinish = new UnityEvent();
		return slammer;
	}

	static void BuildLevel()
	{
		// Size 12 shows y from -12 to 12, at 30 pixels a unit.
		Camera(12);
		var manager = Make("game manager", null, 0, 0, typeof(AudioSource), typeof(GameManager)).GetComponent<GameManager>();
		// Borders at -20 and 20 leave room past the kissers' starting x of -8 and 8.
		manager.leftBorder = -20;
		manager.rightBorder = 20;
		manager.gargleSound = new AudioClip("gargle", 1.5f);
		manager.buttonGroup = Make("end buttons", null, 0, -5, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		// Program counts interactable buttons as the end screen, so they start off here.
		manager.buttonGroup.interactable = false;
		// Disabled and with empty text, so Report prints nothing for it until it is enabled with
		// text.
		manager.winText = Slammer("win text", new[] { "" });
		manager.winText.enabled = false;

		var labels = Make("labels", null, 0, 0, typeof(LabelTongues)).GetComponent<LabelTongues>();
		// Labels sit at x -15 and 15, y 9; their hiding places at y 15 are above the camera's top
		// edge at 12.
		labels.things = new[] { -15f, 15f }.Select(x => new LabelTongues.HiddenThing
		{
			thing = Make("label", null, x, 9).transform,
			targetLocation = Make("label hiding place", null, x, 15).transform
		}).ToArray();
		manager.labelTongues = new[] { labels };

		// Starting the fight is hooked to the intro slammer's finish.
		Slammer("intro text", new[] { "READY?", "KISS!" }).onFinish.AddListener(manager.StartFight);
		var touch = Make("touch controller", null, 0, 0, typeof(TouchController)).GetComponent<TouchController>();
		Make("ai controller", null, 0, 0, typeof(AIController));

		// Both kissers share the touch controller; each build fills in its own tip.
		HeadSplitter[] left = BuildKisser(false, touch);
		HeadSplitter[] right = BuildKisser(true, touch);
		var splitter = Make("head splitter", null, 0, 0, typeof(MasterHeadSplitter)).GetComponent<MasterHeadSplitter>();
		// Index 0 of each array is the top half and index 1 the bottom.
		splitter.leftTop = left[0];
		splitter.leftBottom = left[1];
		splitter.rightTop = right[0];
		splitter.rightBottom = right[1];
	}

	/// <summary>
	/// A kisser 8 units from the middle; the right one is mirrored and faces left.
	/// </summary>
	static HeadSplitter[] BuildKisser(bool isRight, TouchController touch)
	{
		string side = isRight ? "right" : "left";
		var root = Make(side + " kisser", null, isRight ? 8 : -8, 0, typeof(AudioSource), typeof(Kisser));
		root.transform.localScale = new Vector3(isRight ? -1 : 1, 1, 1);
		var kisser = root.GetComponent<Kisser>();
		// The right kisser faces left; AIController steers whichever kisser faces left.
		kisser.direction = isRight ? Kisser.Direction.Left : Kisser.Direction.Right;
		// Four groans named after the side, left groan0 to left groan3 for the left kisser, each
		// 0.5 long.
		kisser.groanSounds = Clips(side + " groan", 4, 0.5f);
		kisser.groanSource = root.GetComponent<AudioSource>();
		kisser.gargleSound = new AudioClip("gargle", 1.5f);

		var head = Make("head", root.transform, 0, 0, typeof(Shaker));
		// The hit box is a child of the head, not of the root.
		kisser.hitBox = Make("hit box", head.transform, 0, 0, typeof(HitBox), typeof(CircleCollider2D));
		kisser.hitBox.GetComponent<CircleCollider2D>().radius = 1.5f;
		Sprite headSprite = Blank(side + " head", 200, 200);
		// Top half first, then bottom, both on the same head sprite.
		var halves = new[] { true, false }.Select(isTop =>
		{
			var half = Make(isTop ? "head top" : "head bottom", head.transform, 0, 0, typeof(SpriteRenderer), typeof(HeadSplitter));
			half.GetComponent<SpriteRenderer>().sprite = headSprite;
			half.GetComponent<HeadSplitter>().isTop = isTop;
			return half.GetComponent<HeadSplitter>();
		}).ToArray();
		// The portrait sits 8 units above the root, on the same sprite as the head halves.
		var portrait = Make(side + " portrait", root.transform, 0, 8, typeof(SpriteRenderer), typeof(HeadLoader));
		portrait.GetComponent<SpriteRenderer>().sprite = headSprite;
		portrait.GetComponent<HeadLoader>().isRight = isRight;

		var smooches = Make("smooches", root.transform, 0, 0, typeof(AudioSource), typeof(RandomAudioSource)).GetComponent<RandomAudioSource>();
		smooches.sounds = Clips("smooch", 3, 0.4f);
		kisser.sounds = smooches;

		var sweat = Make("sweat field", root.transform, 0, 0, typeof(RectTransform), typeof(SweatField));
		((RectTransform)sweat.transform).rect = new Rect(0, 0, 2, 3);
		// The drip template leaves the scene; PrintStatus counts drips as the Rigidbody2D
		// components under the sweat field.
		var drip = Make("sweat drip", null, 0, 0, typeof(RectTransform), typeof(SpriteRenderer), typeof(Rigidbody2D)).AsPrefab();
		((RectTransform)drip.transform).rect = new Rect(-0.1f, -0.1f, 0.2f, 0.2f);
		sweat.GetComponent<SweatField>().dripTemplate = drip;
		sweat.GetComponent<SweatField>().maxDrips = 8;
		// The field starts disabled, with at most 8 drips set.
		sweat.GetComponent<SweatField>().enabled = false;

		var tongue = Make("tongue", root.transform, 1.5f, 0, typeof(Tongue));
		// A prefab too; Instantiate remaps references inside the cloned hierarchy, so each clone's
		// coloredTongueSprite points at its own renderer, not the template's.
		var segment = Make("tongue segment", null, 0, 0, typeof(SpriteRenderer), typeof(TongueSegment), typeof(TongueCollider), typeof(ContinuousMover), typeof(CircleCollider2D)).AsPrefab();
		segment.GetComponent<TongueSegment>().coloredTongueSprite = segment.GetComponent<SpriteRenderer>();
		segment.GetComponent<CircleCollider2D>().radius = 0.3f;
		var renderer = Make("tongue renderer", tongue.transform, 0, 0, typeof(TongueRendererSimple)).GetComponent<TongueRendererSimple>();
		renderer.template = segment;
		renderer.tongueBase = Make("tongue base", tongue.transform, 0, 0).transform;
		// The tip starts 7 right and 2 up of the tongue's origin, which sits 1.5 in front of the
		// root.
		renderer.tongueTip = Make("tongue tip", tongue.transform, 7, 2).transform;
		// Slightly different colours tell the two tongues apart.
		renderer.tongueColor = isRight ? new Color(0.9f, 0.3f, 0.4f) : new Color(1f, 0.4f, 0.5f);
		// TouchController gets each side's tip from here.
		if (isRight)
		{
			touch.rightTip = renderer.tongueTip;
		}
		else
		{
			touch.leftTip = renderer.tongueTip;
		}
		return halves;
	}
}
