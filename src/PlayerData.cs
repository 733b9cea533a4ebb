/// <summary>
/// Declares no fields or methods, so it carries no data.
/// </summary>
public class PlayerData
{
    
}
