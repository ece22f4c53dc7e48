using UnityEngine;
using TMPro;

public class detectingHole : MonoBehaviour
{
    public GameObject normalGround;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Both the "Change" and "SquareHole" tags turn normalGround on. Nothing here turns it off.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Change")
        {
            normalGround.SetActive(true);

        }
        else if (collision.gameObject.tag == "SquareHole")
        {
            normalGround.SetActive(true);
        }
    }
}
