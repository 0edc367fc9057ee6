/// <summary>
/// Debounces share presses: the first call starts a 0.2 second timer and returns false, and calls
/// while that timer runs return true.
/// </summary>
public static class ShareButtonTimer
{
    private const float DelayTime = 0.2f;

    public static bool IsInProtect()
    {
        if (!_protectHandle.Active)
        {
            vp_Timer.In(DelayTime, (vp_Timer.Callback)StopProtectTimer, _protectHandle);
            return false;
        }

        return true;
    }

    private static void StopProtectTimer(float dt)
    {
        _protectHandle.Cancel();
    }

    private static vp_Timer.Handle _protectHandle = new vp_Timer.Handle();
}
