using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyboard character control. Update reads keys and sets Animator bools and speed; FixedUpdate
/// applies the jump force, the turn and the forward move.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float walkSpeed = 2;
    public float runSpeed = 6;
    public float rotSpeed = 3;
    float y = 0.0f;
    float z = 0.0f;
    private float speed;
    private Animator anim;
    private Rigidbody rb;
    private bool doTheJump;
    public int jumpHeight;
    private bool isGrounded;
    private bool ableToAct;
    public bool allowExtraAnimations;
    void Start()
    {
        anim = GetComponent<Animator>();
        speed = walkSpeed; // default set, to avoid problems
        rb = GetComponent<Rigidbody>();
        doTheJump = false;
        // Start overwrites any Inspector value, so jumpHeight begins at 4000.
        jumpHeight = 4000;
        isGrounded = true;
        ableToAct = true; // used to cancel all actions to initiate an animation (to avoid the jump & fall bug)
        // Start also overwrites this to false, so landing and falling stay off unless something
        // turns them on after Start.
        allowExtraAnimations = false; // true to enable falling & landing animation and allow cancel current actions
    }

    // Update is called once per frame
    void Update()
    {
        // While ableToAct is false, during the 0.7 s landing lockout, keys change no animation or
        // speed. The axes below are still read.
        if (ableToAct) // activate extra animations checks (like fall after jump etc.)
        {
            if (Input.GetKey(KeyCode.LeftShift)) // shift + running + turning animations
            {
                // If a turn bool is still set, this frame drops to the final else branch, which
                // clears it and stops the character. Running then starts on the next frame.
                if (Input.GetKey(KeyCode.W) && !anim.GetBool("isTurningLeft") && !anim.GetBool("isTurningRight")) // running forward | these conditions allow us to eliminate the weird behaivour of the running animation
                {
                    // Every movement state clears the other bools but keeps isFalling, so input
                    // never cuts a fall animation.
                    MakeAllAnimatorBooleansFalseExcept("isFalling");
                    anim.SetBool("isRunning", true);
                    speed = runSpeed;
                }
                else if (Input.GetKey(KeyCode.A)) // running and turning left
                {
                    anim.SetBool("isTurningLeft", true);
                }
                else if (Input.GetKey(KeyCode.D)) // running and turning right
                {
                    anim.SetBool("isTurningRight", true);
                }
                else if (Input.GetKeyUp(KeyCode.A)) // turn off both animation booleans if key is released
                {
                    anim.SetBool("isTurningLeft", false);
                }
                else if (Input.GetKeyUp(KeyCode.D)) // same ^
                {
                    anim.SetBool("isTurningRight", false);
                }
                else if (Input.GetKeyUp(KeyCode.W)) // stop the run animation if shift is still held, but the character stopped running
                {
                    anim.SetBool("isRunning", false);
                }
                else
                {
                    // Shift with none of W, A or D held stops the character, the same as the idle
                    // branch below.
                    MakeAllAnimatorBooleansFalseExcept("isFalling");
                    anim.SetBool("isIdle", true);
                    speed = 0;
                }
            }

            else if (Input.GetKey(KeyCode.W)) // walking forwards
            {
                MakeAllAnimatorBooleansFalseExcept("isFalling");
                anim.SetBool("isWalking", true);
                speed = walkSpeed;
            }
            else if (Input.GetKey(KeyCode.S)) // walking backwards
            {
                MakeAllAnimatorBooleansFalseExcept("isFalling");
                anim.SetBool("isWalkingBackwards", true);
                // Backwards runs at two-thirds of walk speed, e.g. walkSpeed 2 gives about 1.33.
                speed = walkSpeed / 1.5f;
            }
            else if (Input.GetKey(KeyCode.A)) // turning the camera left bool - no running
            {
                // A and D only set the turn bools here. The actual turn comes from the Horizontal
                // axis in y below.
                anim.SetBool("isTurningLeft", true);
            }
            else if (Input.GetKey(KeyCode.D)) // turning the camera right bool - no running
            {
                anim.SetBool("isTurningRight", true);
            }
            else if (Input.GetKeyUp(KeyCode.A)) // same as with the run and turn bools ^
            {
                anim.SetBool("isTurningLeft", false);
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                anim.SetBool("isTurningRight", false);
            }
            else if (Input.GetKeyUp(KeyCode.W)) // same ^
            {
                anim.SetBool("isWalking", false);
            }

            else // idle only stop moving
            {
                MakeAllAnimatorBooleansFalseExcept("isFalling");
                // isFalling survives the clear above, so a falling character gets no idle
                // animation.
                if (!anim.GetBool("isFalling")) // no idle animation if falling zzzzz
                {
                    anim.SetBool("isIdle", true);
                }
                speed = 0;
            }

            // jump animations: make sure that the player is grounded, else fall & land
            if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
            {
                // A jump clears isGrounded, so Space does nothing more until a collision lands the
                // player.
                isGrounded = false;

                anim.SetTrigger("isJumping");
                // The force itself is applied in FixedUpdate, and this flag carries the request
                // there.
                doTheJump = true;
            }
        }

        // Full Horizontal input turns 140 degrees per second. FixedUpdate applies y and z once a
        // physics step, so they are scaled by the step, e.g. 2.8 degrees a step of 0.02 s.
        y = Input.GetAxis("Horizontal") * Time.fixedDeltaTime * 140.0f;
        z = Input.GetAxis("Vertical") * Time.fixedDeltaTime * speed;
    }

    private void FixedUpdate() // we will use physics with rigidbody cause it's fun, no funtion needed - just the standard FixedUpdate() function
    {

        if (ableToAct) // active only if there are no cancel current actions
        {
            if (doTheJump) // check if jump command was given
            {
                // The Vector2 becomes a Vector3 with z = 0, so this is a straight upward force.
                // ForceMode.Force for one step gives jumpHeight * fixedDeltaTime, e.g. 4000 * 0.02
                // = 80.
                rb.AddForce(new Vector2(0f, jumpHeight), ForceMode.Force); // add the physics - jumping boi
                doTheJump = false; // quit the jumping

                if (allowExtraAnimations)
                {
                    // The fall animation starts only if no collision has re-grounded the player
                    // within the next second.
                    StartCoroutine(Falling()); // coroutine to fall
                }
            }

            transform.Rotate(0, y, 0);
            transform.Translate(0, 0, z);
        }
    }

    /// <summary>
    /// Any collision, not only with the floor, sets isGrounded and can end a fall.
    /// </summary>
    private void OnCollisionEnter(Collision collision) // ground detection with colliders
    {
        if (allowExtraAnimations)
        {
            if (anim.GetBool("isFalling")) // character is falling and landed
            {
                anim.SetBool("isFalling", false); // falling stops
                anim.SetTrigger("hasLanded"); // triggers landing animation
                // Input stays locked until CancelActions restores it 0.7 s later.
                ableToAct = false; // cancels all actions
                StartCoroutine(CancelActions()); // re-enables actions after the landing animation
            }
        }      

        isGrounded = true;
    }

    /// <summary>
    /// Stops all keys and the forward move until UnlockMovement, e.g. while a quiz is open.
    /// </summary>
    public void LockMovement()
    {
        ableToAct = false;
    }

    public void UnlockMovement()
    {
        ableToAct = true;
    }

    // Coroutines
    IEnumerator Falling() // used with jump behaivour ONLY to animate the fall after a specific amount of time
    {
        yield return new WaitForSeconds(1);

        if (!isGrounded) // if the player is not grounded and the coroutine happens, it's falling
        {
            // Input axes and key states are zeroed for one frame before the fall animation starts.
            Input.ResetInputAxes(); // fix for the landing fail, it's doing the trick
            MakeAllAnimatorBooleansFalseExcept("isFalling");
            anim.SetBool("isFalling", true);
        }
        
    }

    IEnumerator CancelActions()
    {
        yield return new WaitForSeconds(0.7f);
        // Unlike the Except variant, this also clears isFalling.
        MakeAllAnimatorBooleansFalse(); // make all parameters false
        anim.SetBool("isIdle", true); // just set idle to be true
        ableToAct = true;
    }

    // Cleaning animations function
    void MakeAllAnimatorBooleansFalse()
    {
        foreach (AnimatorControllerParameter param in anim.parameters)
        {
            anim.SetBool(param.name, false);
        }
    }

    // Make all animator booleans false except one
    void MakeAllAnimatorBooleansFalseExcept(string param)
    {
        foreach (AnimatorControllerParameter parameter in anim.parameters)
        {
            if (parameter.name != param)
                anim.SetBool(parameter.name, false);
        }
    }
}
