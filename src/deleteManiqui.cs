/*
 * A script with one static flag, which outlives each scene reload.
 */
using UnityEngine;

public class deleteManiqui : MonoBehaviour
{
    public static bool thePlayerSurvive;
}
