/*
 * Stores the fighters' sprites in GameState and starts the fight. The left sprite is the left
 * picker's current one. The right sprite is picked at random from the right picker's mappings in
 * single player, and is otherwise the right picker's current one.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour {

	public SpritePicker leftPicker;
	public SpritePicker rightPicker;

	public void Click(){
		GameState.SetLeftSprite (leftPicker.GetCurrentSprite());
		if (GameState.gameMode == GameState.GameMode.SinglePlayer) {
			Sprite targetRight = rightPicker.spriteMappings[Random.Range(0, rightPicker.spriteMappings.Length)].personSprite;
			GameState.SetRightSprite (targetRight);
		} else {
			GameState.SetRightSprite (rightPicker.GetCurrentSprite());
		}
		GameState.BeginFight ();
	}
}
