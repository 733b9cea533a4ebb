/// <summary>
/// Table row giving the double cost tied to one cell index.
/// </summary>
public class Data_UnlockCell
{
    public int index { get; set; }
    public double cost { get; set; }
}
