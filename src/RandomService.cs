/*
 * Wraps UnityEngine.Random for float and int ranges, and reseeds Unity's global generator when
 * constructed.
 */
using System;
using UnityEngine;

public class RandomService : IRandomService
{
    private int seed;
    public RandomService()
    {
        // The seed is drawn from the current generator; the int overload's maximum is exclusive,
        // so it lies in 0 to 99999.
        int number = this.GetInt(0, 100000);
        UnityEngine.Random.InitState(number);
    }

    public float GetFloat(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public int GetInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

}
