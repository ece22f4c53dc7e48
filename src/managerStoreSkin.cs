/*
 * A script with two static object references, shared without any instance.
 */
using UnityEngine;

public class managerStoreSkin : MonoBehaviour
{
    public static GameObject confimWin;
    public static GameObject uCantBuy;
}
