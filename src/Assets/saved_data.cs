/*
 * Pairs an integer timestamp with an array of strings.
 */
using UnityEngine;

public class Saved_Data
{
    public int timestamp;
    public string[] data;
}
