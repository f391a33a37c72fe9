/*
 * Drives Animator IK for the hands and feet on the base layer. For each target transform that is
 * assigned, OnAnimatorIK copies its position and rotation into the matching IK goal with the
 * weights from the public fields. Unassigned limbs are left to the animation. OnActivatorEnter
 * toggles the whole effect.
 */
using UnityEngine;

[System.Serializable]
public class MyIKEffector
{
    [HideInInspector]
    public string name = "Body";
    public Transform target;
    [Range(0f, 1f)]
    public float positionWeight;
    [Range(0f, 1f)]
    public float rotationWeight;
    public bool useChain;
    [Range(0f, 1f)]
    public float pull;
    [Range(0f, 1f)]
    public float reach;
    [Range(0f, 1f)]
    public float push;
    [Range(-1f, 1f)]
    public float pushParent;
}

public class PlayerIK : MonoBehaviour, IActivable
{
    [Header("Hands")]
    public Transform leftHand;
    public Transform rightHand;
    [Header("Feet")]
    public Transform leftFoot;
    public Transform rightFoot;


    Animator anim;

    public bool activated = true;

    public int solverIterations;

    /// <summary>
    /// IK weights run from 0, which keeps the animated pose, to 1, which pins the limb to its
    /// target.
    /// </summary>
    public float leftHandPositionWeight = 1;

    public float leftHandRotationWeight = 1;

    public float rightHandPositionWeight = 1;

    public float rightHandRotationWeight = 1;

    public float leftFootPositionWeight = 1;

    public float leftFootRotationWeight = 1;

    public float rightFootPositionWeight = 1;

    public float rightFootRotationWeight = 1;

    public float maintainHeadRotationWeight = 1;

    void Awake()
    {
        anim = GetComponent<Animator>();
        SetFinalIK();
    }

    public void SetFinalIK()
    {
    }


    private void OnAnimatorIK(int layerIndex)
    {
        // OnAnimatorIK is called for each layer with an IK pass, so goals are set only once, for
        // layer 0.
        if (!activated || layerIndex != 0)
        {
            return;
        }

        if (leftHand)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPositionWeight);
            anim.SetIKPosition(AvatarIKGoal.LeftHand, leftHand.position);
            anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRotationWeight);
            anim.SetIKRotation(AvatarIKGoal.LeftHand, leftHand.rotation);
        }

        if (rightHand)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPositionWeight);
            anim.SetIKPosition(AvatarIKGoal.RightHand, rightHand.position);
            anim.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRotationWeight);
            anim.SetIKRotation(AvatarIKGoal.RightHand, rightHand.rotation);
        }

        if (leftFoot)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, leftFootPositionWeight);
            anim.SetIKPosition(AvatarIKGoal.LeftFoot, leftFoot.position);
            anim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, leftFootRotationWeight);
            anim.SetIKRotation(AvatarIKGoal.LeftFoot, leftFoot.rotation);
        }

        if (rightFoot)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, rightFootPositionWeight);
            anim.SetIKPosition(AvatarIKGoal.RightFoot, rightFoot.position);
            anim.SetIKRotationWeight(AvatarIKGoal.RightFoot, rightFootRotationWeight);
            anim.SetIKRotation(AvatarIKGoal.RightFoot, rightFoot.rotation);
        }
    }

    public void OnActivatorEnter()
    {
        // Each activator entry flips IK on or off rather than only enabling it.
        activated = !activated;
    }

    public void OnActivatorRestart()
    {
    }
}
