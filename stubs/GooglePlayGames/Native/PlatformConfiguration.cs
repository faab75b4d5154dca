// Stand-in for the Google Play Games plugin's native platform configuration (a declaration only).
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
