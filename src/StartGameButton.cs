using UnityEngine;

/// <summary>
/// Stores both chosen sprites and starts the fight.
/// </summary>
public class StartGameButton : MonoBehaviour {

	public SpritePicker leftPicker;
	public SpritePicker rightPicker;

	public void Click(){
		GameState.SetLeftSprite (leftPicker.GetCurrentSprite());
		if (GameState.gameMode == GameState.GameMode.SinglePlayer) {
			// Range with an int upper bound excludes it, so the last mapping is never picked here.
			Sprite targetRight = rightPicker.spriteMappings[Random.Range(0, rightPicker.spriteMappings.Length - 1)].personSprite;
			GameState.SetRightSprite (targetRight);
		} else {
			GameState.SetRightSprite (rightPicker.GetCurrentSprite());
		}
		GameState.BeginFight ();
	}
}
