/*
 * Plain data holder pairing a frame-rate value with a ball size.
 */
using UnityEngine;

public class FPSData {
    public int FPS;
    public float BallSize;
}
