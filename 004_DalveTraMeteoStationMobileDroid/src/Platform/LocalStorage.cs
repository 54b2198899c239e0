/*
 * Stores string values by key in the private SharedPreferences file "meteobot".
 */
using Android.App;
using Android.Content;
using DalveTra.MeteoStation.Mobile.Platform;

namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class LocalStorage : ILocalStorage
    {
        public ISharedPreferences preferences { get; set; }

        public LocalStorage()
        {
            preferences = Application.Context.GetSharedPreferences("meteobot", FileCreationMode.Private);
        }

        public string Load(string key)
        {
            // A missing key returns null.
            return preferences.GetString(key, null);
        }

        public bool Save(string key, string value)
        {
            var editor = SaveInternal(key, value);
            // Commit writes synchronously and reports success. SaveAsync uses Apply instead, which
            // updates memory at once and writes to disk in the background without a result.
            return editor.Commit();
        }

        public void SaveAsync(string key, string value)
        {
            var editor = SaveInternal(key, value);
            editor.Apply();
        }

        /// <summary>
        /// Each save opens its own editor, so one write never carries another's pending edits.
        /// </summary>
        private ISharedPreferencesEditor SaveInternal(string key, string value)
        {
            var editor = preferences.Edit();
            editor.PutString(key, value);
            return editor;
        }

        public void Clear()
        {
            var editor = preferences.Edit();
            // Removes every key in the file, synchronously.
            editor.Clear();
            editor.Commit();
        }

        public void Clear(string key)
        {
            var editor = preferences.Edit();
            editor.Remove(key);
            editor.Commit();
        }
    }
}
