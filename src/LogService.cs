/*
 * Implements ILogService on top of GameFramework.Log. Each Info, Warning, Error and Fatal overload
 * passes its arguments unchanged to the matching Log method, while every Debug overload has an
 * empty body, so debug messages are dropped.
 */
using GameFramework;

public class LogService : ILogService
{
    public LogService() {}

    /// <summary>
    /// Every Debug overload, including the format ones, discards its arguments without formatting
    /// them.
    /// </summary>
    public void Debug(object message)
    {
    }

    public void Debug(string message)
    {
    }

    public void Debug(string format, object arg0)
    {
    }

    public void Debug(string format, object arg0, object arg1)
    {
    }

    public void Debug(string format, object arg0, object arg1, object arg2)
    {
    }

    public void Debug(string format, params object[] args)
    {
    }



    /// <summary>
    /// Message objects are handed over as they are, and any formatting is left to
    /// GameFramework.Log.
    /// </summary>
    public void Info(object message)
    {
        GameFramework.Log.Info(message);
    }

    public void Info(string message)
    {
        GameFramework.Log.Info(message);
    }

    public void Info(string format, object arg0)
    {
        GameFramework.Log.Info(format, arg0);
    }

    public void Info(string format, object arg0, object arg1)
    {
        GameFramework.Log.Info(format, arg0, arg1);
    }

    public void Info(string format, object arg0, object arg1, object arg2)
    {
        GameFramework.Log.Info(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// The params array is passed on as the array itself, not wrapped inside another array.
    /// </summary>
    public void Info(string format, params object[] args)
    {
        GameFramework.Log.Info(format, args);
    }



    /// <summary>
    /// Warnings follow the same forwarding pattern as Info, one overload for each argument shape.
    /// </summary>
    public void Warning(object message)
    {
        GameFramework.Log.Warning(message);
    }

    public void Warning(string message)
    {
        GameFramework.Log.Warning(message);
    }

    public void Warning(string format, object arg0)
    {
        GameFramework.Log.Warning(format, arg0);
    }

    public void Warning(string format, object arg0, object arg1)
    {
        GameFramework.Log.Warning(format, arg0, arg1);
    }

    public void Warning(string format, object arg0, object arg1, object arg2)
    {
        GameFramework.Log.Warning(format, arg0, arg1, arg2);
    }

    public void Warning(string format, params object[] args)
    {
        // As with Info, the args array reaches Log.Warning unchanged.
        GameFramework.Log.Warning(format, args);
    }



    public void Error(object message)
    {
        // Errors are forwarded without being thrown, so the caller keeps running.
        GameFramework.Log.Error(message);
    }

    public void Error(string message)
    {
        GameFramework.Log.Error(message);
    }

    public void Error(string format, object arg0)
    {
        GameFramework.Log.Error(format, arg0);
    }

    public void Error(string format, object arg0, object arg1)
    {
        GameFramework.Log.Error(format, arg0, arg1);
    }

    public void Error(string format, object arg0, object arg1, object arg2)
    {
        GameFramework.Log.Error(format, arg0, arg1, arg2);
    }

    public void Error(string format, params object[] args)
    {
        // The args array reaches Log.Error unchanged.
        GameFramework.Log.Error(format, args);
    }



    // “严重错误”，严重错误指游戏框架遇到了严重的错误
    public void Fatal(object message)
    {
        // Forwarded exactly like the other levels; nothing here stops or ends the game.
        GameFramework.Log.Fatal(message);
    }

    public void Fatal(string message)
    {
        GameFramework.Log.Fatal(message);
    }

    public void Fatal(string format, object arg0)
    {
        GameFramework.Log.Fatal(format, arg0);
    }

    public void Fatal(string format, object arg0, object arg1)
    {
        GameFramework.Log.Fatal(format, arg0, arg1);
    }

    public void Fatal(string format, object arg0, object arg1, object arg2)
    {
        GameFramework.Log.Fatal(format, arg0, arg1, arg2);
    }

    public void Fatal(string format, params object[] args)
    {
        // The args array reaches Log.Fatal unchanged.
        GameFramework.Log.Fatal(format, args);
    }
}
