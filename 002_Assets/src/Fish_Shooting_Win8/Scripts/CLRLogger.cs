/*
 * Routes CLRSharp log, error and warning messages to DebugX, dropping null or empty messages.
 */
using Studio;
using CLRSharp;

public class CLRLogger : ICLRSharp_Logger
{
    public void Log(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        DebugX.Log(str);
    }

    public void Log_Error(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        DebugX.LogError(str);
    }

    public void Log_Warning(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        DebugX.LogWarning(str);
    }
}
