/*
 * Wraps any .NET object in a Java.Lang.Object so Java-typed APIs can carry it.
 */
namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

internal class JavaHolder : Java.Lang.Object {
    public readonly object Instance;

    public JavaHolder(object instance) {
        Instance = instance;
    }
}
