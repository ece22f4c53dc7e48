/*
 * A script holding one static flag, which keeps its value across scene reloads.
 */
using UnityEngine;

public class colorPlayer : MonoBehaviour
{
    public static bool detectRigh;
}
