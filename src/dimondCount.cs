using UnityEngine;

public class dimondCount : MonoBehaviour
{
    public static GameObject gameMasterhere;
    public GameObject diamondUp;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// gameMasterhere is static and is set in gameManagerMt.Start, so that manager must have
    /// started before any pickup.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
           
        {

            gameMasterhere.GetComponent<gameManagerMt>().diamondUp();
            gameManagerMt.diamonds++;
            // The diamondUp effect spawns at the pickup's spot before the pickup is removed.
            Instantiate(diamondUp, transform.position, transform.rotation);
            Destroy(gameObject);
            
        }

    }
}
