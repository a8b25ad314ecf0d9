/*
 * Moves a rigidbody the player has latched onto along with the player's walk input, while a
 * looping sound follows the strength of that input. Attach stores the body and empties the
 * player's inventory. Push is meant to be called each update while attached, and Dettach clears
 * the body and stops the sound.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{

    [SerializeField]
    SpringJoint joint;
    [SerializeField]
    Rigidbody rbb;

    [SerializeField]
    float moveMult;

    [SerializeField]
    float minDis = 2f;

    [SerializeField]
    Player_Inv playerInv;

    [SerializeField]
    Player_Movement playerScript;

    [SerializeField]
    AudioSource audio;

    [SerializeField]
    float volumeMult = 1f;

    // Use this for initialization
    void Start()
    {

    }

    public void UpdatePull()
    {
    }

    public void Push()
    {

        if (rbb != null)
        {
            if (audio.isPlaying == false)
            {
                audio.Play();
                audio.loop = true;
            }
            Vector3 movementInput = playerScript.walkMovementResult;
            audio.volume = movementInput.magnitude * volumeMult;
            // The body moves only while it is within minDis of this object, so dragging stops once
            // it falls behind; for example, input magnitude 1 with moveMult 3 moves it 3 units per
            // second.
            if (Vector3.Distance(rbb.transform.position, transform.position) < minDis)
            {

                rbb.MovePosition(rbb.transform.position + movementInput * moveMult * Time.deltaTime);
            }
        }
        else
        {
            if (audio.isPlaying == true)
            {
                audio.Stop();
            }
        }
    }

    public void Attach(Rigidbody rb)
    {
        audio.Play();
        audio.loop = true;
        rbb = rb;
        playerInv.DropAll();

    }
    public void Dettach(Rigidbody rb)
    {
        rbb = null;
        audio.loop = false;
        audio.Stop();
    }
}
