/*
 * Event data with a read-only name and optional payload; any value a constructor omits stays null.
 */
namespace DalveTra.MeteoStation.Mobile.Events;

public class JavaScriptEventArgs : EventArgs
{
    public string Name { get; }

    public string Data { get; }

    public JavaScriptEventArgs()
    {
    }

    public JavaScriptEventArgs(string name)
    {
        Name = name;
    }

    public JavaScriptEventArgs(string name, string data)
    {
        Name = name;
        Data = data;
    }
}
