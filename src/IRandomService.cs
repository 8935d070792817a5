/*
 * Supplies random ints and floats between a given min and max.
 */
using UnityEngine;

public interface IRandomService
{
    int GetInt(int min, int max);
    float GetFloat(float min, float max);
}
