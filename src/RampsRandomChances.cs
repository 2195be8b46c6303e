/// <summary>
/// The weight of each platform index for one height level.
/// </summary>
[System.Serializable]
public class RampsRandomChances
{
    public int[] chances;
}
