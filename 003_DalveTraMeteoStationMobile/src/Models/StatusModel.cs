using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// Outcome of a service call: whether it succeeded, the message and status code the server gave,
    /// when the result was obtained and whether it came from the local cache.
    /// </summary>
    public class StatusModel
    {
        /// <summary>
        /// Settings the local cache serializes with (set by <see cref="Services.Cache.AkavacheCache"/>).
        /// </summary>
        public static JsonSerializerSettings CachedJsonSerializerSettings => Services.Cache.AkavacheCache.CachedJsonSerializerSettings;

        public bool Success { get; set; }
        public string Message { get; set; }
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public Dictionary<string, string[]> ModelState { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        /// <summary>
        /// The data was read from the local cache rather than from the service.
        /// </summary>
        public bool IsCached { get; set; }
        /// <summary>
        /// The data is older than its allowed lifetime.
        /// </summary>
        public bool IsExpired { get; set; }
        /// <summary>
        /// Local changes still wait to be sent.
        /// </summary>
        public bool IsPending { get; set; }
        /// <summary>
        /// How the request ended when no response came (for example Canceled on a timeout, Faulted
        /// when the network failed); null when the server answered.
        /// </summary>
        public TaskStatus? RequestError { get; set; }

        public StatusModel()
        {
        }

        /// <summary>
        /// Copies the status (not the data) of another result.
        /// </summary>
        public StatusModel(StatusModel other)
        {
            if (other != null)
            {
                Success = other.Success;
                Message = other.Message;
                StatusCode = other.StatusCode;
                ModelState = other.ModelState;
                TimeStamp = other.TimeStamp;
                IsCached = other.IsCached;
                IsExpired = other.IsExpired;
                IsPending = other.IsPending;
                RequestError = other.RequestError;
            }
        }

        /// <summary>
        /// JSON error handler: a value that cannot be read is skipped instead of failing the whole object.
        /// </summary>
        public static void Error(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
        {
            e.ErrorContext.Handled = true;
        }
    }

    /// <summary>
    /// Outcome of a service call with the data it returned.
    /// </summary>
    public class StatusModel<T> : StatusModel, ITimestampedItem<T>
    {
        public T Data { get; set; }

        public StatusModel()
        {
        }

        public StatusModel(T data)
        {
            Data = data;
            Success = true;
            TimeStamp = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// Data known to be current (<paramref name="isCached"/> false) or read from the cache; no data is no success.
        /// </summary>
        public StatusModel(T data, bool isCached)
        {
            Data = data;
            IsCached = isCached;
            Success = data != null;
            TimeStamp = DateTimeOffset.UtcNow;
        }

        /// <summary>
        /// The status of <paramref name="other"/> with <paramref name="data"/>.
        /// </summary>
        public StatusModel(StatusModel other, T data = default) : base(other)
        {
            Data = data;
        }

        /// <summary>
        /// A successful result stamped with the current time, without data yet.
        /// </summary>
        public static StatusModel<T> FromNow()
        {
            return new StatusModel<T>
            {
                Success = true,
                TimeStamp = DateTimeOffset.UtcNow,
            };
        }

        /// <summary>
        /// Reads the JSON body of a successful response into <see cref="Data"/>.
        /// </summary>
        public static StatusModel<T> FromRawContent(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(reader))
            {
                var data = JsonSerializer.CreateDefault().Deserialize<T>(jsonReader);
                return new StatusModel<T>(data)
                {
                    StatusCode = HttpStatusCode.OK,
                };
            }
        }

        /// <summary>
        /// The first item of a collection result, with the collection's status.
        /// </summary>
        public static StatusModel<T> ToFirstOrDefault(StatusModel<IEnumerable<T>> collection)
        {
            if (collection == null)
            {
                return null;
            }
            return new StatusModel<T>(collection)
            {
                Data = collection.Data == null ? default : collection.Data.FirstOrDefault(),
            };
        }
    }
}
