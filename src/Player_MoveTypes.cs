/*
 * Moves the player in one of three inspector-chosen ways: Rigidbody.MovePosition,
 * Rigidbody.AddForce or a CharacterController. Input is turned onto the camera's flat forward in
 * Update; the CharacterController mode moves there, the rigidbody modes in FixedUpdate. Each mode
 * faces the movement direction once input passes a small threshold, and otherwise keeps the last
 * facing in storedRot.
 */
using UnityEngine;

public class Player_MoveTypes : MonoBehaviour
{
    enum playerMovementType {MovePosistion, AddForce, ChararcterController}
    [SerializeField] playerMovementType type;
    /// <summary>
    /// Zero means unset and is replaced by Physics.gravity.y at Start, so it is normally negative.
    /// </summary>
    [SerializeField] [Tooltip("This will defult to world graivty if not set")] float gravityMut;
    [SerializeField] [Tooltip("Player will use this to offset user input by the cameras foward Axis")]Transform cameraRef;
    Vector3 movement;
    bool jumpPressed;
    /// <summary>
    /// Kept between steps and clamped from gravityMut up to jumpForce.
    /// </summary>
    float verticalSpeed = 0;
    Quaternion storedRot;

    Rigidbody rb;
    [SerializeField] CharacterController charController;


    [SerializeField] float moveSpeed = 4f;
    [SerializeField] float jumpForce = 4f;

    void Start()
    {
        if(cameraRef == null)
        {
            cameraRef = Camera.main.transform;
        }

        if(gravityMut == 0)
        {
            gravityMut = Physics.gravity.y;
        }

        storedRot = transform.rotation;

        // Each mode needs its own component: rb for the two rigidbody modes, charController for
        // the CharacterController one.
        if (GetComponent<Rigidbody>())
        {
            rb = GetComponent<Rigidbody>();
        }
        if (GetComponent<CharacterController>())
        {
            charController = GetComponent<CharacterController>();
        }
    }

    /// <summary>
    /// Input is read every frame. The rigidbody modes consume the latest value in FixedUpdate, and a
    /// jump press is kept for them until the next physics step.
    /// </summary>
    void Update()
    {
        Vector3 CurretInput = new Vector3(Input.GetAxis("Horizontal"),0, Input.GetAxis("Vertical"));
        AlignToCamera(ref CurretInput);
        movement = CurretInput;
        jumpPressed |= Input.GetButtonDown("Jump");
        if (type == playerMovementType.ChararcterController)
        {
            CharController(movement);
        }
    }

    void FixedUpdate()
    {
        switch (type)
        {
            case playerMovementType.MovePosistion:
                MovePosition(movement);
                break;
            case playerMovementType.AddForce:
                AddForce(movement);
                break;
        }
        jumpPressed = false;
    }

    void AlignToCamera(ref Vector3 InputsDir)
    {
        Vector3 cameraDir = cameraRef.forward;
        cameraDir.y = 0;
        // Flattening the camera's forward keeps its pitch out; a camera facing +X turns input
        // (0,0,1) into (1,0,0).
        InputsDir = Quaternion.LookRotation(cameraDir) * InputsDir;
    }

    void MovePosition(Vector3 FinalMovement)
    {
        if (FinalMovement.magnitude > .05f)
        {
            storedRot = Quaternion.LookRotation(FinalMovement);
        }
        rb.MoveRotation(storedRot);
       

        // Ground check: a ray 1.1 units down from the pivot; on a hit vertical speed resets, and a
        // kept jump press sets it to jumpForce.
        if (Physics.Raycast(transform.position, -Vector3.up, 1.1f))
        {
            verticalSpeed = 0;
            if (jumpPressed)
            {
                verticalSpeed = jumpForce;
            }
        }

        verticalSpeed += gravityMut * Time.deltaTime;
        verticalSpeed = Mathf.Clamp(verticalSpeed, gravityMut, jumpForce);
        FinalMovement.y += verticalSpeed;

        // Vertical speed is scaled by moveSpeed too: with jumpForce 4 and moveSpeed 4, a jump
        // starts rising at 16 units per second.
        rb.MovePosition(transform.position + FinalMovement * moveSpeed * Time.deltaTime);
    }

    void CharController(Vector3 FinalMovement)
    {
        if (FinalMovement.magnitude > .05f)
        {
           storedRot = Quaternion.LookRotation(FinalMovement);
        }
        transform.rotation = storedRot;

        if (charController.isGrounded)
        {
            verticalSpeed = 0;
            // Read directly here because this mode runs in Update, where a press is seen in its
            // own frame.
            if (Input.GetButtonDown("Jump"))
            {
                verticalSpeed = jumpForce;
            }
        }

        verticalSpeed += gravityMut * Time.deltaTime;
        verticalSpeed = Mathf.Clamp(verticalSpeed, gravityMut, jumpForce);
        FinalMovement.y += verticalSpeed;

        charController.Move(FinalMovement * moveSpeed * Time.deltaTime);
    }

    void AddForce(Vector3 finalMovement)
    {
        rb.AddForce(finalMovement * moveSpeed);
        if (finalMovement.magnitude > .05f)
        {
            storedRot = Quaternion.LookRotation(finalMovement);
        }
        rb.MoveRotation(storedRot);

        // Vertical motion is left to the physics engine here: verticalSpeed and gravityMut are not
        // used, and a hit within 1.2 units lets a kept press add an upward impulse.
        if (Physics.Raycast(transform.position, -Vector3.up, 1.2f))
        {
            
            if (jumpPressed)
            {
                rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            }
        }
    }
}
