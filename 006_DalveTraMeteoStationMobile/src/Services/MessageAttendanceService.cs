/*
 * Records in the local Akavache store whether a message has been attended, using boolean entries
 * keyed by the message key with an "attmsg-" prefix.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using DalveTra.MeteoStation.Mobile.Models;

namespace DalveTra.MeteoStation.Mobile.Services
{
    class MessageAttendanceService : BaseService
    {
        private const string prefix = "attmsg-";
        
        public MessageAttendanceService(string token)
            : base(token)
        {
        }

        public async Task<bool> IsAttended(string key)
        {
            try
            {
                // For example, key "42" is stored as "attmsg-42". Akavache throws
                // KeyNotFoundException for a missing key, which is caught below and read as not
                // attended.
                return await BlobCache.LocalMachine.GetObject<bool>($"{prefix}{key}");
            }
            catch (System.Collections.Generic.KeyNotFoundException) { }
            return false;
        }

        public async Task Set(string key, bool attended = true)
        {
            if (attended)
            {
                await BlobCache.LocalMachine.InsertObject(prefix + key, attended);
            }
            else
            {
                // Removing the entry, rather than storing false, makes IsAttended fall back to
                // false.
                await BlobCache.LocalMachine.InvalidateObject<bool>(prefix + key);
            }
        }
    }
}
