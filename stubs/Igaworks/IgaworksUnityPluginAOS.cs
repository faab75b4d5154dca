// Stand-in for the IGAWorks analytics plugin for Android: records whether it was initialised and
// whether a session is open.
namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsSessionOpen { get; private set; }

        public static void InitPlugin()
        {
            IsInitialized = true;
        }

        public static class Common
        {
            public static void startSession()
            {
                IsSessionOpen = true;
            }

            public static void endSession()
            {
                IsSessionOpen = false;
            }
        }
    }
}
