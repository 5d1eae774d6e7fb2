/*
 * Plays head-related clips through PlayerAniController.PlayAudio, so they share its AudioSource
 * and its repeat rules; ClickHeadDelay calls HeadStarSound.
 */
using UnityEngine;

public class PlayerSoundControl : MonoBehaviour {
    public PlayerAniController PlayerControl;
    [Header("HeadSound__________")]
    public AudioClip ClickHeadAudio;
    public AudioClip HeadAudio1;
    public AudioClip HeadStarAudio;

    void Start() {
        // Falls back to the controller on the same GameObject when none is assigned.
        if (PlayerControl == null)
        {
            PlayerControl = GetComponent<PlayerAniController>();
        }
    }

    public void ClickHeadSound() {
        PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        // One-shot, so it overlays the current clip rather than replacing it.
        PlayerControl.PlayAudio(ClickHeadAudio, true, true);
    }

    public void HeadSound(int type = 0) {
        if (PlayerControl.CurrentPlayerType == PlayerAniController.PlayerType.Cat)
        {
            PlayerControl.repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
            PlayerControl.PlayAudio(HeadAudio1, false);
        }
        else {
            // Non-cat types do not cut off the head-star sound, and with Repeat false HeadAudio1
            // is not restarted while already playing.
            if (PlayerControl.AudioSet.isPlaying && PlayerControl.AudioSet.clip == HeadStarAudio)
            {
                return;
            }
            PlayerControl.PlayAudio(HeadAudio1, false);
        }
    }

    public void HeadStarSound() {
        PlayerControl.PlayAudio(HeadStarAudio, false);
    }
}
