using UnityEngine;

/// <summary>
/// The player. Its static fields carry the run's state to the other scripts and keep their values
/// across scene reloads, so Start begins each run anew.
/// </summary>
public class jumpP : MonoBehaviour
{
    public static bool tapToPlay;
    public static bool isDead;
    public static bool isGrounded;
    public static int coinCount;
    public static GameObject gmster;
    public static AudioSource jumpSound;

    // Start is called before the first frame update
    void Start()
    {
        tapToPlay = false;
        isDead = false;
        coinCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The body stays kinematic until play starts; then physics moves it.
        if (tapToPlay)
        {
            GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }
}
