/*
 * CharacterController movement run by PlayerManager each frame: input turned onto the camera's
 * flat forward sets facing, gravity and jumps, feeds a Speed float to two animators, and is
 * published as walkMovementResult for scripts such as Player_Drag. FrezzeRot pauses the facing
 * update for half a second.
 */
using UnityEngine;

public class Player_Movement : PlayerUpdates
{
    [SerializeField] [Tooltip("This will defult to world graivty if not set")] float gravityMut;
    [SerializeField] [Tooltip("Player will use this to offset user input by the cameras foward Axis")]Transform cameraRef;
    Vector3 movement;
    float verticalSpeed = 0;
    Quaternion storedRot;

    [SerializeField] CharacterController charController;

    [SerializeField] float moveSpeed = 4f;
    [SerializeField] float jumpForce = 4f;

    [SerializeField] Animator anim;
    [SerializeField] Animator doppleAnim;

    /// <summary>
    /// Seconds left of frozen facing; negative means facing follows input.
    /// </summary>
    float frezzeRot = -.1f;

    public Vector3 walkMovementResult;

    void Start()
    {
        if (cameraRef == null)
        {
            cameraRef = Camera.main.transform;
        }

        if (gravityMut == 0)
        {
            gravityMut = Physics.gravity.y;
        }

        storedRot = transform.rotation;

        charController = GetComponent<CharacterController>();
    }
      
    public override void PlayerUpdate()
    {
        Vector3 CurretInput = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        AlignToCamera(ref CurretInput);
        movement = CurretInput;
        CharController(movement);
    }

    void AlignToCamera(ref Vector3 InputsDir)
    {
        Vector3 cameraDir = cameraRef.forward;
        cameraDir.y = 0;
        InputsDir = Quaternion.LookRotation(cameraDir) * InputsDir;
    }

    void CharController(Vector3 FinalMovement)
    {
        // After FrezzeRot, 0.5 seconds count down (about 30 frames at 60 a second) before input
        // turns the player again.
        if (frezzeRot < 0)
        {
            if (FinalMovement.magnitude > .05f)
            {
                storedRot = Quaternion.LookRotation(FinalMovement);
            }
        }
        else
        {
            frezzeRot -= Time.deltaTime;
        }


        transform.rotation = storedRot;

        if (charController.isGrounded)
        {
            verticalSpeed = 0;
            if (Input.GetButtonDown("Jump"))
            {
                verticalSpeed = jumpForce;
            }
        }

        verticalSpeed += gravityMut * Time.deltaTime;
        verticalSpeed = Mathf.Clamp(verticalSpeed, gravityMut, jumpForce);
       

        // Speed is the input size after rotation, up to about 1.41 on a diagonal with both axes at
        // 1.
        anim.SetFloat("Speed", FinalMovement.magnitude);
        doppleAnim.SetFloat("Speed", FinalMovement.magnitude);
        // Stored before vertical speed is added, so it holds only flat walking input.
        walkMovementResult = FinalMovement;
        FinalMovement.y += verticalSpeed;
        charController.Move(FinalMovement * moveSpeed * Time.deltaTime);
    }

    public void FrezzeRot()
    {
        frezzeRot = .5f;
    }
}
