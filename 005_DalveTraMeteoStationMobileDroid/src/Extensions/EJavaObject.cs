namespace DalveTra.MeteoStation.Mobile.Droid.Extensions;

/// <summary>
/// Wraps managed objects in a JavaHolder so they can travel through Java APIs, and unwraps them.
/// </summary>
internal static class EJavaObject {
    public static Java.Lang.Object ToJavaObject(object instance) {
        return instance == null ? null : new JavaHolder(instance);
    }

    public static T FromJavaObject<T>(Java.Lang.Object value) {
        return value is JavaHolder holder ? (T)holder.Instance : default(T);
    }
}
