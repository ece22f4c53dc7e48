/*
 * A script with one static flag, which any script can read without an instance.
 */
using UnityEngine;

public class spawnTesoro : MonoBehaviour
{
    public static bool ready;
}
