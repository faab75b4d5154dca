// Stand-in for the game's Android plugin (the device's vibrator): records each vibration asked, in
// milliseconds.
using System.Collections.Generic;

public class AndroidFullRoadPlugin
{
    static AndroidFullRoadPlugin instance;

    public static AndroidFullRoadPlugin Instance
    {
        get
        {
            if (instance == null)
                instance = new AndroidFullRoadPlugin();
            return instance;
        }
    }

    public readonly List<long> Vibrations = new List<long>();

    public void Vibrate(long ms)
    {
        this.Vibrations.Add(ms);
    }
}
