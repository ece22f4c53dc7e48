/*
 * Snaps this object's height to one of three reference transforms when it meets a trigger tagged
 * BlockLow, BlockMid or BlockHigh. It tweens Y with LeanTween over half of speedT; for example,
 * speedT 0.4 gives a 0.2 second move. canChange is static and shared by every instance. Start sets
 * it true, and the first tween from any instance clears it, so later contacts only set isTake. The
 * Stay handler repeats the Enter logic, so a block that is still overlapping also moves this
 * object once canChange is true again.
 */
using UnityEngine;
using TMPro;
public class detectedSameA : MonoBehaviour
{
    public Transform blockLow;
    public Transform blockMid;
    public Transform blockHigh;
    public bool isTake;
    public static bool canChange;
    public float speedT;
    // Start is called before the first frame update
    void Start()
    {
        canChange = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "BlockLow")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockLow.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
        else if (coll.gameObject.tag == "BlockMid")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockMid.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
        else if (coll.gameObject.tag == "BlockHigh")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockHigh.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
    }
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "BlockLow")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockLow.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
        else if (coll.gameObject.tag == "BlockMid")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockMid.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
        else if (coll.gameObject.tag == "BlockHigh")
        {
            if (canChange)
            {
                LeanTween.moveY(this.gameObject, blockHigh.transform.position.y, speedT * 0.5f);
                canChange = false;
            }
            isTake = true;
        }
    }
}
