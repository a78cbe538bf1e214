// Stand-in for the Vibration plug-in: there is no phone motor here, so the call is only logged.
public static class Vibration
{
    public static void Vibrate(long milliseconds) => UnityEngine.Debug.Log("vibrate " + milliseconds + " ms");
}
