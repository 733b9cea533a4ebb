/// <summary>
/// Table row giving the gem amount tied to one level.
/// </summary>
public class Data_LevelupGem
{
    public int level { get; set; }
    public int gem { get; set; }
}
