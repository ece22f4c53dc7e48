using UnityEngine;

public class detectSideP : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Set once in Start from colorPlayer.detectRigh. The Y angle is 0 when it is false and 180
        // when it is true; X and Z keep their angles.
        if (!colorPlayer.detectRigh)
        {
           transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
        }
        else 
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 180, transform.localEulerAngles.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
