/*
 * Turns left-button presses into player-tap events only in the Start state, at least TapDelay
 * apart; presses in other states still restart that delay.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
  private float tapDelay = GameConstants.TapDelay;

  private void Update() {
    if (Input.GetMouseButtonDown(0)) {
      if (tapDelay >= GameConstants.TapDelay) {
        tapDelay = 0f;

        if (Singleton<GamePlayController>.Instance.GetGameState() == GameState.Start) {
          EventManager.DoFirePlayerTapEvent();
        }
      }
    }

    tapDelay += Time.deltaTime;
  }
}
