// Example host: does the engine's part for the game's scripts. It builds the scenes (Scenes.cs),
// reads one command a line from standard input, applies it in the next frame and prints what
// happens. The README lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Last text each slammer had at the previous report, so a text is printed once when it appears
	/// or changes, not every frame.
	/// </summary>
	static readonly Dictionary<TextSlammer, string> shownTexts = new Dictionary<TextSlammer, string>();
	/// <summary>
	/// Whether the end buttons were up at the previous report; a line is printed only when they go
	/// from hidden to shown.
	/// </summary>
	static bool buttonsShown;

	/// <summary>
	/// Gives the first matching object in creation order, or null when the loaded scene has none,
	/// so callers use ?. to make a command do nothing in the wrong scene.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	/// <summary>
	/// Interactable end buttons mark the end of a fight; outside the level there is no GameManager,
	/// and this gives false.
	/// </summary>
	static bool EndButtonsShown(GameManager manager)
	{
		return manager != null && manager.buttonGroup.interactable;
	}

	/// <summary>
	/// Invariant culture, so 1.5 parses the same under any locale; a bad number throws
	/// FormatException, which Main reports as a bad command.
	/// </summary>
	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static SpriteWheel Wheel(string side)
	{
		// Sorted by x: in the character select scene the wheels sit at -300 and 300, so left takes
		// the first and any other word takes the last.
		var wheels = UnityEngine.Object.FindObjectsOfType(typeof(SpriteWheel)).Cast<SpriteWheel>().OrderBy(w => w.transform.position.x);
		return side == "left" ? wheels.FirstOrDefault() : wheels.LastOrDefault();
	}

	/// <summary>
	/// Applies one command and returns the number of frames to run after it.
	/// </summary>
	static int Apply(string[] words)
	{
		GameManager manager = Find<GameManager>();
		// Read before the command runs, so rematch and select are ignored unless the buttons were
		// already shown.
		bool buttons = EndButtonsShown(manager);
		switch (words[0])
		{
			case "solo": Find<TitleButtons>()?.ClickSolo(); return 1;
			case "multi": Find<TitleButtons>()?.ClickMultiplayer(); return 1;
			case "start": Find<StartGameButton>()?.Click(); return 1;
			case "rematch": if (buttons) manager.Rematch(); return 1;
			case "select": if (buttons) manager.GoToCharacterSelect(); return 1;
			// A missing side word throws IndexOutOfRangeException, which Main reports.
			case "grab": Wheel(words[1])?.BeginDrag(); return 1;
			case "release": Wheel(words[1])?.EndDrag(); return 1;
			case "down":
				// The pointer gets there a frame before the press, as a real mouse's does.
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				// The press is set only after this frame and lands in the frame that the returned
				// 1 runs, where GetMouseButtonDown sees held now and not held last frame, so down
				// takes two frames in all.
				PlayerLoop.RunFrame();
				Report();
				Input.SetMouseButton(true);
				return 1;
			case "move": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); return 1;
			// GetMouseButtonUp is true only during the next frame, while the frame before still
			// counts as held.
			case "up": Input.SetMouseButton(false); return 1;
			// The first touch for a finger id begins it; repeats move it.
			case "touch": Input.SetTouch(int.Parse(words[1]), new Vector2(Number(words[2]), Number(words[3]))); return 1;
			case "lift": Input.LiftTouch(int.Parse(words[1])); return 1;
			case "key": Input.PressKey(words[1]); return 1;
			// A count of zero or less runs no frame.
			case "wait": return int.Parse(words[1]);
			// Returns 0 because it only prints; no frame runs.
			case "status": PrintStatus(); return 0;
			default: Console.WriteLine("unknown command: " + words[0]); return 0;
		}
	}

	static void PrintStatus()
	{
		Console.WriteLine("mode: " + GameState.gameMode);
		// One line per kisser; in the level scene the left kisser starts at x -8.00.
		foreach (Kisser kisser in UnityEngine.Object.FindObjectsOfType(typeof(Kisser)).Cast<Kisser>())
		{
			Tongue tongue = kisser.GetTongue();
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
				"{0}: x {1:0.00} {2} velocity {3:0.00} tongue {4:0.00} {5:0.00} shakiness {6:0.00} drips {7}",
				kisser.gameObject.name, kisser.transform.position.x, kisser.GetState(), kisser.velocity.x,
				tongue.horizontal, tongue.vertical, kisser.GetComponentInChildren<Shaker>().shakiness,
				kisser.GetComponentInChildren<SweatField>().GetComponentsInChildren<Rigidbody2D>().Length));
		}
		foreach (HeadSplitter half in UnityEngine.Object.FindObjectsOfType(typeof(HeadSplitter)))
		{
			var renderer = half.GetComponent<SpriteRenderer>();
			// Walks up from the head half to the kisser root that owns it.
			Console.WriteLine(half.GetComponentInParent<Kisser>().gameObject.name + " " + half.gameObject.name + ": "
				+ renderer.sprite.texture.name + " order " + renderer.sortingOrder);
		}
		foreach (SpritePicker picker in UnityEngine.Object.FindObjectsOfType(typeof(SpritePicker)))
		{
			Console.WriteLine(picker.gameObject.name + ": " + (picker.GetCurrentSprite()?.name ?? "none"));
		}
	}

	/// <summary>
	/// Prints what changed on screen: texts being slammed and the end buttons.
	/// </summary>
	static void Report()
	{
		foreach (TextSlammer slammer in UnityEngine.Object.FindObjectsOfType(typeof(TextSlammer)))
		{
			string text = slammer.targetText.text;
			// Skips disabled slammers and empty texts; the text is recorded even when it is not
			// printed, so a text set while disabled is not printed on enabling unless it changes
			// again.
			if (slammer.enabled && text != "" && (!shownTexts.TryGetValue(slammer, out string shown) || shown != text))
			{
				// Line breaks become spaces so each text stays on one output line.
				Console.WriteLine("text: " + text.Replace("\n", " "));
			}
			shownTexts[slammer] = text;
		}
		bool buttons = EndButtonsShown(Find<GameManager>());
		if (buttons && !buttonsShown)
		{
			Console.WriteLine("buttons: rematch, select");
		}
		buttonsShown = buttons;
	}

	public static void Main()
	{
		Scenes.Register();
		// Scenes must be registered before the first load by name.
		SceneManager.LoadScene("title");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Repeated spaces are dropped; only spaces separate words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped.
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			int frames;
			try
			{
				// Only parse errors and missing words are caught, and the line is skipped; any
				// other exception ends the program.
				frames = Apply(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
				continue;
			}
			for (int i = 0; i < frames; i++)
			{
				// A report after each frame, so a text shown only briefly during a long wait still
				// prints.
				PlayerLoop.RunFrame();
				Report();
			}
		}
	}
}
