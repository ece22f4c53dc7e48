/*
 * While isLarge is set, Update spawns a copy of newGround at position's pose under parentO on
 * every frame. Entering any non-Ground trigger sets the flag and entering Ground clears it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class detectorHoleLarge : MonoBehaviour
{
    public bool isLarge;
    public GameObject newGround;
    public Transform position;
    public GameObject parentO;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isLarge)
        {
            GameObject ground = Instantiate(newGround, position.position, position.rotation);
            ground.transform.SetParent(parentO.transform);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Ground")
        {
            isLarge = true;
        }
        else
        {
            isLarge = false;
        }
    }
}
