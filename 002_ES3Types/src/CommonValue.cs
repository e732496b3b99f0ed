/*
 * Layer indices shared by scripts for layer checks and physics masks.
 */
using UnityEngine;

public static class CommonValue
{
    //레이어
    public static int Layer_Boundary = 11;
    public static int Layer_Player = 12;
    public static int Layer_Bullet = 13;
    public static int Layer_Enemy = 14;
}
