/*
 * On event -1, replays an intro walk. The player is placed at StartPos, flagged with the
 * "Prologue" animator bool and tweened along the DOTweenPath waypoints for MoveTime seconds.
 * MoveEnd then clears the flag, zeroes the rotation and hands back to the controller's idle
 * position.
 */
using UnityEngine;
using DG.Tweening;

public class MovePrologue : MonoBehaviour {
	public PlayerAniController playerControl;
	public Transform StartPos;
	public DOTweenPath Path;
	public float MoveTime;
	
	void Awake(){
		if (playerControl == null) {
			playerControl = FindObjectOfType<PlayerAniController>();
		}
		playerControl.MoveComplete += HandleMoveComplete;
	}

	void HandleMoveComplete (object sender, int e)
	{
		if (e == -1) {
			playerControl.playerAni.SetBool("Prologue", true);
			// Kill first so a walk still running from an earlier -1, and its pending MoveEnd, do not
			// fight the new one.
			playerControl.transform.DOKill(false);
			CancelInvoke("MoveEnd");
			playerControl.transform.localPosition = StartPos.localPosition;
			playerControl.transform.localRotation = StartPos.localRotation;
			// CatmullRom gives a smooth curve through the waypoints. Locking X and Z rotation
			// leaves only yaw to follow the path direction.
			playerControl.transform.DOPath(Path.wps.ToArray(), MoveTime, PathType.CatmullRom, PathMode.Full3D,8, Color.red).SetAutoKill().SetLookAt(0.01f, null, null).SetOptions(AxisConstraint.None, AxisConstraint.X | AxisConstraint.Z).SetAutoKill();
			// Timed to the tween length, so the reset follows arrival at the last waypoint.
			Invoke("MoveEnd", MoveTime);
		}
	}
	
	void MoveEnd(){
		playerControl.transform.rotation = Quaternion.Euler (Vector3.zero);
		playerControl.playerAni.SetBool("Prologue", false);
		playerControl.ResetPlayerIdlePos();
	}
}
