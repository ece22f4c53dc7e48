/*
 * Keeps createBlock in step with this trigger's contacts, but only while jumpP.tapToPlay is set.
 * Entering a Ground-tagged collider clears it and entering anything else sets it, and exits do the
 * reverse.
 */
using UnityEngine;
using TMPro;
public class DetectLongHoleCorner : MonoBehaviour
{
    public bool createBlock;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Contacts made before play starts leave the flag as it was.
        if (jumpP.tapToPlay)
        {
            if (coll.gameObject.tag == "Ground")
            {
                createBlock = false;
            }
            else
            {
                createBlock = true;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (jumpP.tapToPlay)
        {
            if (coll.gameObject.tag == "Ground")
            {
                createBlock = true;
            }
            else
            {
                createBlock = false;
            }
        }
    }
}
