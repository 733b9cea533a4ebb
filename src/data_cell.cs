/// <summary>
/// Holds a cell's fixed index and a changeable level, both set by the constructor.
/// </summary>
public class data_cell
{
    private int index;
    public int Index
    {
        get => index;
    }

    private int lv = -1;
    public int Lv
    {
        get { return lv; }
        set { lv = value; }
    }

    public data_cell(int index,int lv)
    {
        this.index = index;
        this.lv = lv;
    }
}
