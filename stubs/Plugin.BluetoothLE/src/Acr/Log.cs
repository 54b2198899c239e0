// Stand-in for Acr.Logging (the logging that Plugin.BluetoothLE brings): a level below which messages are dropped.
namespace Acr.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Err
    }

    public static class Log
    {
        public static LogLevel MinLogLevel { get; set; } = LogLevel.Debug;
    }
}
