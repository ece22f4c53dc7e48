/*
 * Tracks the player's foot contact and jump feedback. Triggers tagged Ground, Black or Grass set
 * jumpP.isGrounded on enter and on every stay frame, and Update shows one of two hat objects by
 * that flag. Ground contact plays a particle effect that stops on exit. Leaving Ground or Black
 * plays the jump sound if the mouse is held or just pressed, once canSOund is set. Start hands
 * this AudioSource to jumpP.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class groundDetected : MonoBehaviour
{
    public ParticleSystem effect;
    public AudioSource jumpS;
    public GameObject hatInGround;
    public GameObject hatInJump;
    /// <summary>
    /// Static and set on the first mouse press, so it stays true across scene reloads for the rest
    /// of the app run.
    /// </summary>
    public static bool canSOund;
    // Start is called before the first frame update
    void Start()
    {
        jumpP.jumpSound = jumpS;
        effect.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            canSOund = true;
        }
        if (jumpP.isGrounded)
        {
            
            hatInGround.SetActive(true);
            hatInJump.SetActive(false);
        }
        else
        {
            
            hatInJump.SetActive(true);
            hatInGround.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            jumpP.isGrounded = true;
            
            effect.Play();
        }
        if (collision.gameObject.tag == "Black")
        {
            jumpP.isGrounded = true;
        }
        if (collision.gameObject.tag == "Grass")

        {
            jumpP.isGrounded = true;
            
            // Plays only if the press happens in the same frame as entering the trigger.
            if (Input.GetMouseButtonDown(0) && canSOund)
            {
                
                jumpS.Play();
            }

        }

    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Grass")
        {
            jumpP.isGrounded = true;
        }

        if (collision.gameObject.tag == "Ground")
        {
            jumpP.isGrounded = true;
            effect.Play();
        }
        if(collision.gameObject.tag == "Black")
        {
            jumpP.isGrounded = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            
            effect.Stop();
            // In the press frame both this check and the next hold, so Play runs twice and the
            // second call restarts the same clip.
            if (Input.GetMouseButton(0) && canSOund)
            {
                jumpS.Play();
            }
            if (Input.GetMouseButtonDown(0) && canSOund)
            {
                jumpS.Play();
            }
        }
        if (collision.gameObject.tag == "Black")
        {
            if (Input.GetMouseButton(0) && canSOund)
            {
                jumpS.Play();
            }
            if (Input.GetMouseButtonDown(0) && canSOund)
            {
                jumpS.Play();
            }
        }
        if (collision.gameObject.tag == "Grass")
        {
           
        }
    }
}
