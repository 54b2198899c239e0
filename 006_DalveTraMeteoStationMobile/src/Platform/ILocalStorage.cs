/*
 * String key-value storage with a boolean-returning save, a void SaveAsync, loading, and clearing
 * one key or everything.
 */
using System;
namespace DalveTra.MeteoStation.Mobile.Platform;

public interface ILocalStorage
{
    Boolean Save(String key, String data);
    void SaveAsync(String key, String data);

    String Load(String key);
    void Clear();
    void Clear(String key);

}
