/*
 * Keeps Akavache's SQLite blob cache type referenced from a type marked [Preserve], so the iOS
 * linker keeps it. It also declares the Preserve attribute used for that marking.
 */
namespace DalveTra.MeteoStation.Mobile
{
    // https://akavache.blog/2022/09/14/akavache-8-9-ios-linker-magic/

    [Preserve]
    public static class LinkerPreserve
    {
        static LinkerPreserve()
        {
            // Preserve both types from Akavache.Sqlite3,
            // this ensures all contructors are preserved,
            // as well as all [Preserve]-tagged members
            if (new object() is not null)
            {
                // The condition is always true, so the reference cannot be dropped as dead code.
                // Running this static constructor throws, with the type's full name as the
                // message.
                throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
            }
        }
    }

    /// <summary>
    /// Declared here so that [Preserve] resolves. It has no members and can be placed on types,
    /// members, enums, structs, interfaces, delegates and events.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Field |
        AttributeTargets.Property |
        AttributeTargets.Method |
        AttributeTargets.Constructor |
        AttributeTargets.Interface |
        AttributeTargets.Delegate |
        AttributeTargets.Enum |
        AttributeTargets.Struct |
        AttributeTargets.Event)]
    public class PreserveAttribute : Attribute
    {
    }
}
