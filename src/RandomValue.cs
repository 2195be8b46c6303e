/// <summary>
/// A value drawn by WeightedRandomizer: a platform (tile) index on a ramp.
/// </summary>
public class RandomValue
{
    public int RandomVal { get; private set; }

    public RandomValue(int randomVal)
    {
        RandomVal = randomVal;
    }
}
