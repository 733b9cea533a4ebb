/// <summary>
/// Table row pairing an id with an integer min and max.
/// </summary>
public class Data_RedReward
{
    public int id { get; set; }
    public int min { get; set; }
    public int max { get; set; }
}
