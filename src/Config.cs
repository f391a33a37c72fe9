/// <summary>
/// Holds the BackgroundType enum, whose only value, Cave, is numbered 2.
/// </summary>
public class Config
{
    public enum BackgroundType
    {
        Cave = 2
    }
}
