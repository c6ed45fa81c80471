/*
 * Holds the walk, sprint and jump speeds that other scripts set.
 */
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public float walkSpeed;
    public float sprintSpeed;
    public float jumpSpeed;
}
