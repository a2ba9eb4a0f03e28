// Stand-in for SRDebugger (SRDebug): Init notes that the debug overlay started; there is no overlay.
public static class SRDebug
{
    public static void Init() { UnityEngine.Debug.Log("SRDebugger: debug overlay started"); }
}
