// Stand-in for the Google Play Games plugin types that the interfaces copied into src/GooglePlayGames name (declarations only).
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal class PlatformConfiguration
    {
    }
}
