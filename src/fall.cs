using UnityEngine;

public class fall : MonoBehaviour
{
    public Rigidbody2D rb1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Hands the body back to physics once the player leaves contact. Nothing here makes it
    /// kinematic again.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            rb1.isKinematic = false;

        }
    }
}
