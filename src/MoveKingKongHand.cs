/*
 * Pins both hands of the animated character to LeftHandPos and RightHandPos through Unity's IK
 * pass while IsSetIK is true, and releases them otherwise. MoveKingKong5 turns IsSetIK on when the
 * player grabs the swing, and off at release or cleanup.
 */
using UnityEngine;

public class MoveKingKongHand : MonoBehaviour {
    public Animator animator;

    public Transform LeftHandPos, RightHandPos;
    public bool IsSetIK = false;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Unity calls this in the IK pass only for layers with IK Pass enabled. Weights of 1 let the
    /// goals fully override the animation, and the return skips the zero weights below.
    /// </summary>
    private void OnAnimatorIK(int layerIndex)
    {
        if (IsSetIK)
        {
            animator.SetIKPosition(AvatarIKGoal.LeftHand, LeftHandPos.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, LeftHandPos.rotation);

            animator.SetIKPosition(AvatarIKGoal.RightHand, RightHandPos.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, RightHandPos.rotation);

            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1.0f);

            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1.0f);
            return;
        }
        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
    }
}
