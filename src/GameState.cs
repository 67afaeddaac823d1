using UnityEngine;

/// <summary>
/// State kept between scenes: the game mode chosen on the title screen and both chosen heads.
/// </summary>
public static class GameState {
	public enum GameMode {
		SinglePlayer,
		Multiplayer
	}

	public static GameMode gameMode;
	public static Sprite leftSprite;
	public static Sprite rightSprite;

	public static void SetGameMode(GameMode mode) {
		gameMode = mode;
	}

	public static void SetLeftSprite(Sprite sprite) {
		leftSprite = sprite;
	}

	public static void SetRightSprite(Sprite sprite) {
		rightSprite = sprite;
	}

	public static void BeginFight() {
		Application.LoadLevel("level");
	}

	public static void GoToCharacterSelect() {
		Application.LoadLevel("character_select");
	}
}
