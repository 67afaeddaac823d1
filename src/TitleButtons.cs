/*
 * Title-screen handlers that set single-player or multiplayer mode in GameState and go to
 * character select.
 */
using UnityEngine;

public class TitleButtons : MonoBehaviour {
	public void ClickSolo(){
		GameState.SetGameMode (GameState.GameMode.SinglePlayer);
		GameState.GoToCharacterSelect ();
	}

	public void ClickMultiplayer(){
		GameState.SetGameMode (GameState.GameMode.Multiplayer);
		GameState.GoToCharacterSelect ();
	}
}
