/*
 * From wraps a dictionary of int weights, kept by reference; TakeOne sums them, rolls below the
 * sum, and subtracts each weight in turn until the roll falls inside one, whose key it returns.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks a key with probability weight / sum of weights.
/// </summary>
public static class WeightedRandomizer
{
    public static WeightedRandomizer<T> From<T>(Dictionary<T, int> spawnRate)
    {
        return new WeightedRandomizer<T>(spawnRate);
    }
}

public class WeightedRandomizer<T>
{
    private readonly Dictionary<T, int> weights;

    public WeightedRandomizer(Dictionary<T, int> weights)
    {
        this.weights = weights;
    }

    public T TakeOne()
    {
        int sum = 0;
        foreach (int weight in weights.Values)
        {
            sum += weight;
        }

        int roll = Random.Range(0, sum);
        foreach (KeyValuePair<T, int> pair in weights)
        {
            // With weights A=1 and B=3 the sum is 4; a roll of 2 passes A, leaving 1, and returns
            // B.
            if (roll < pair.Value)
            {
                return pair.Key;
            }
            roll -= pair.Value;
        }
        return default(T);
    }
}
