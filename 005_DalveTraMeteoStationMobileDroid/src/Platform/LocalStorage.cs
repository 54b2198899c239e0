/*
 * Persists string key/value pairs in a private Android shared-preferences store opened by name,
 * and adds helpers for the file system and the app cache folder. Each write builds its own editor,
 * so writes from separate calls are committed separately.
 */
using Android.App;
using Android.Content;
using Java.IO;
using DalveTra.MeteoStation.Mobile.Platform;
using System;
using System.Linq;


namespace DalveTra.MeteoStation.Mobile.Droid.Platform
{
    public class LocalStorage
            : ILocalStorage
    {
        public ISharedPreferences preferences { get; set; }

        public LocalStorage()
            : this("meteobot")
        {
        }

        public LocalStorage(String storeName)
        {
            preferences = Application.Context.GetSharedPreferences(storeName, FileCreationMode.Private);
        }


        public String[] Keys()
        {
            var all = preferences.All;
            if (all == null)
                return null;

            return all.Keys.ToArray();
        }

        /// <summary>
        /// Returns null when the key is absent, because null is passed as the default.
        /// </summary>
        public String Load(String key)
        {
            return preferences.GetString(key, null);
        }

        /// <summary>
        /// Commit writes synchronously and returns whether it succeeded; SaveAsync uses Apply
        /// instead, which queues the write and reports nothing.
        /// </summary>
        public bool Save(String key, String value)
        {
            return SaveInternal(key, value).Commit();
        }
        public void SaveAsync(String key, String value)
        {
            SaveInternal(key, value).Apply();
        }
        private ISharedPreferencesEditor SaveInternal(String key, String value)
        {
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutString(key, value);
            return editor;
        }

        public void Clear()
        {
            preferences.Edit().Clear().Commit();
        }

        public void Clear(String key)
        {
            preferences.Edit().Remove(key).Commit();
        }

        public bool PathExists(String path)
        {
            var folder = new File(path);
            return folder.Exists();
        }

        public string GetCachePath()
        {
            return Application.Context.CacheDir.AbsolutePath;
        }

        /// <summary>
        /// Returns full paths of the files directly in the cache folder; subfolders are not listed.
        /// </summary>
        public string[] EnumerateCache()
        {
            return System.IO.Directory.GetFiles(GetCachePath());
        }
    }
}
