/*
 * Provides the shared HTTP layer for the API services. One static HttpClient carries the version,
 * language and bearer headers for every derived service. Every request goes through
 * GetResultWithRetryAsync, which retries once after a token refresh on 401, and then through
 * GetResultAsync, which turns the response or failure into a StatusModel and records LastMessage.
 * The GET helpers combine that network path with the local cache in three orders: cache-first,
 * network-first, or both in sequence. Successful non-null results are stored under their URL. When
 * App.AllowOffline is set, entries are stored and read as CacheModel wrappers, so reads and writes
 * depend on that flag agreeing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Mobile.Services.Cache;
using DalveTra.MeteoStation.Web.Models.ClientUserRequest;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DalveTra.MeteoStation.Mobile.Services
{
    using Resources;
    using Web.Models;
    internal abstract class BaseService : IDisposable
    {
        #region FIELDS
        /// <summary>
        /// Shared by every derived service, so a header change made through one instance (token,
        /// Accept-Language) applies to requests made by all the others.
        /// </summary>
        protected static readonly HttpClient client;
        /// <summary>
        /// Default expiration itetms in minutes
        /// </summary>
        protected static readonly TimeSpan defaultCacheExpiration = TimeSpan.FromMinutes(1);
        private string bearerToken;
        internal string BearerToken => bearerToken;
        /// <summary>
        /// Set from LocalCache.GetInstance in the constructor; every helper below keys its entries
        /// by the request URL.
        /// </summary>
        protected ILocalCache cache;
        private bool disposedValue;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Time to live for each item in Cache
        /// </summary>
        protected TimeSpan cacheExpiration = defaultCacheExpiration;

        /// <summary>
        /// Time to live for each group of items in Cache
        /// </summary>
        protected virtual Dictionary<string, TimeSpan> TTLs { get; } = new Dictionary<string, TimeSpan>();

        /// <summary>
        /// Last message sent to client
        /// </summary>
        public string LastMessage { get; protected set; }
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Runs once, before the first instance is built, so the client and its X-Version header
        /// exist before any constructor calls SetupLanguage.
        /// </summary>
        static BaseService()
        {
            client = SetupClient();
        }
        protected BaseService()
        {
            cache = LocalCache.GetInstance();
            SetupLanguage();
        }

        private static HttpClient SetupClient()
        {
            HttpClient client = new HttpClient(new HttpClientHandler()
            {
                AllowAutoRedirect = true,
            });
            // The version code is read through DependencyService when the type is first used, and
            // the header is added only this once.
            client.DefaultRequestHeaders.Add("X-Version", DependencyService.Get<IDeviceInfoService>().ApplicationVersionCode.ToString());
            return client;
        }
        private void SetupLanguage()
        {
            // Without a default thread culture the header is left as it is. Otherwise the list is
            // cleared and replaced only when it lacks this culture. Repeated constructions with
            // one culture therefore leave a single entry, and a switch from en-US to de-DE leaves
            // just de-DE.
            if (CultureInfo.DefaultThreadCurrentCulture != null)
            {
                var culture = new StringWithQualityHeaderValue(CultureInfo.DefaultThreadCurrentCulture.Name);
                if (!client.DefaultRequestHeaders.AcceptLanguage.Contains(culture))
                {
                    client.DefaultRequestHeaders.AcceptLanguage.Clear();
                    client.DefaultRequestHeaders.AcceptLanguage.Add(culture);
                }
            }
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the cache and language are set up
        /// before the token is applied.
        /// </summary>
        protected BaseService(string bearerToken) : this()
        {
            UpdateToken(bearerToken);
        }

        protected void UpdateToken(string bearerToken)
        {
            this.bearerToken = bearerToken;
            // Replaces the header on the shared client, so from now on the new token is sent by
            // every service instance, not only this one.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
        }
        #endregion

        #region HELPERS
        /// <summary>
        /// Serialize the model and package it into a StringContent for Json
        /// </summary>
        /// <param name="model">The object to serialize</param>
        /// <returns>Packaged content</returns>
        protected StringContent JsonContent(object model)
        {
            return new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "text/html");
        }

        /// <summary>
        /// Packages a string content for Json
        /// </summary>
        /// <param name="content">The content that need to be packaged</param>
        /// <returns>Packaged content</returns>

        protected StringContent StringContent(string content)
        {
            return new StringContent(content ?? string.Empty, Encoding.UTF8, "text/html");
        }
        #endregion


        #region GET
        protected async Task<StatusModel<T>> GetAsync<T>(string url, int id)
        {
            url = $"{url}/{id}";
            return await GetAsync<T>(url);
        }

        protected async Task<StatusModel<T>> GetAsync<T>(string url, string id)
        {
            url = $"{url}/{id}";
            return await GetAsync<T>(url);
        }

        /// <summary>
        /// Iterator: neither task starts until the sequence is enumerated, and they start in order,
        /// cache read first, then the network fetch, which also stores its result. A caller that
        /// calls ToArray starts both at once.
        /// </summary>
        protected IEnumerable<Task<StatusModel<T>>> GetAsyncWithUpdate<T>(string url)
        {
            yield return GetAsyncFromCache<T>(url);
            yield return GetAsyncFromService<T>(url);
        }

        /// <summary>
        /// Gets the info from API, and optionally caches the result.
        /// If the info is not found in cache or if there is a problem accesing the API,
        /// returns predefined error message and Success = false
        /// </summary>
        /// <param name="url"></param>
        /// <param name="allowCache"></param>
        /// <returns>StatusModel</returns>
        protected async Task<StatusModel<T>> GetAsync<T>(string url, bool allowCache = true)
        {
            // Cache-first: a hit returns without any network call. A miss, or allowCache false,
            // falls through to the service, which also refreshes the cache.
            if (allowCache)
            {
                var cacheResult = await GetAsyncFromCache<T>(url);
                if (cacheResult.Success)
                {
                    return cacheResult;
                }
            }
            return await GetAsyncFromService<T>(url);
        }

        protected async Task<StatusModel<T>> GetServiceOrCacheAsync<T>(string url)
        {
            // Network-first: the cache is read only when the request fails, returning the last
            // stored value with its own Success flag.
            var serviceResult = await GetAsyncFromService<T>(url);

            if (serviceResult.Success)
            {
                return serviceResult;
            }
            return await GetAsyncFromCache<T>(url);
        }

        protected async Task<StatusModel<T>> GetAsyncFromCache<T>(string url)
        {
            var found = true;
            StatusModel<T> result;

            try
            {
                // The read type has to match what PersistResult wrote under the same flag: a
                // CacheModel wrapper converted back with ToStatusModel, or else the bare data.
                if (App.AllowOffline)
                {
                    result = (await cache.GetObject<CacheModel<T>>(url))
                        .ToStatusModel();
                }
                else
                {
                    var dataresult = await cache.GetObject<T>(url);
                    if (dataresult != null)
                    {
                        result = new StatusModel<T>(dataresult);
                    }
                    else
                    {
                        found = false;
                        // A miss yields default data stamped with the current time.
                        result = new StatusModel<T>(default(T))
                        {
                            TimeStamp = DateTimeOffset.UtcNow
                        };
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during the cache read is treated as a miss rather than passed to
                // the caller.
                found = false;
                result = new StatusModel<T>(default(T))
                {
                    TimeStamp = DateTimeOffset.UtcNow
                };
            }
            // Overwrites whatever Success the model carried, so in the offline branch the result
            // counts as found unless the read threw.
            result.Success = found;
            return result;
        }

        protected async Task<StatusModel<T>> GetAsyncFromService<T>(string url, bool persistResult = true)
        {
            // The lambda lets the retry helper send the GET again after a token refresh.
            var result = await GetResultWithRetryAsync<T>(() => client.GetAsync(url));
            if (persistResult)
            {
                // Failed results are passed too. PersistResult ignores them, so a failed call
                // never erases a cached value.
                await PersistResult(url, result);
            }

            return result;
        }

        protected async Task PersistResult<T>(string url, StatusModel<T> result)
        {
            // Only successful results with non-null data are stored; an empty but non-null object
            // still overwrites the entry.
            if (result.Success && result.Data != null)
            {
                if (App.AllowOffline)
                {
                    var cacheResult = result.ToCache();
                    await SaveToCache(url, cacheResult);
                }
                else
                {
                    await SaveToCache(url, result.Data);
                }
            }
        }

        protected TimeSpan GetExpiration(string url)
        {
            // A per-URL entry in TTLs overrides cacheExpiration unless cacheExpiration is
            // MaxValue. For example, a one-minute cacheExpiration with five minutes in TTLs for
            // one URL gives that URL five minutes and every other URL one minute.
            if (cacheExpiration != TimeSpan.MaxValue
                && TTLs.TryGetValue(url, out var customExpiration))
            {
                return customExpiration;
            }
            return cacheExpiration;
        }
        protected async Task SaveToCache<T>(string url, T result)
        {

            // MaxValue is stored with no expiration argument at all, rather than passing the
            // maximum span.
            if (cacheExpiration == TimeSpan.MaxValue)
            {
                await cache.SetObject(url, result);
            }
            else
            {
                //check for any special cases
                var expiration = GetExpiration(url);
                // The expiration is passed on every save, so rewriting an entry gives it a fresh
                // lifetime.
                await cache.SetObject(url, result, expiration);
            }
        }

        #endregion
        
        #region POST

        /// <summary>
        /// Sends a Json-encoded POST request 
        /// Success should be set to false in an exception is encountered, 
        /// The message should contain either the Api response, or the exception message in case of non-Api exception
        /// </summary>
        /// <param name="url">URL from the API</param>
        /// <param name="content">Content to post (Json POST)</param>
        /// <returns></returns>
        protected async Task<StatusModel<T>> PostAsync<T>(string url, int? id, object model)
        {
            // A null id still adds the slash: "api/items" with null becomes "api/items/".
            url = $"{url}/{id}";
            return await PostAsync<T>(url, model);
        }

        protected async Task<StatusModel<T>> PostAsync<T>(string url, string id, object model)
        {
            url = $"{url}/{id}";
            return await PostAsync<T>(url, model);
        }

        protected async Task<StatusModel<T>> PostAsync<T>(string url, object model)
        {
            // The content is built inside the lambda, so a retry after a token refresh sends a
            // freshly serialized body.
            return await GetResultWithRetryAsync<T>(() => client.PostAsync(url, JsonContent(model)));
        }

        protected async Task<StatusModel> PostAsync(string url, int id, object model)
        {
            url = $"{url}/{id}";
            return await PostAsync(url, model);
        }
        protected async Task<StatusModel> PostAsync(string url, object model)
        {
            // Sends through the string-typed path and returns the result as the non-generic
            // StatusModel, for callers that need only status and message.
            return await GetResultWithRetryAsync<string>(() => client.PostAsync(url, JsonContent(model)));
        }

        protected async Task<StatusModel> PostAsync(string url, int id, string content)
        {
            url = $"{url}/{id}";
            return await PostAsync(url, content);
        }
        protected async Task<StatusModel> PostAsync(string url, string content)
        {
            return await GetResultWithRetryAsync<string>(() => client.PostAsync(url, StringContent(content)));
        }
        protected async Task<StatusModel<T>> PostAsync<T>(string url, byte[] content)
        {
            // The bytes become a single zip part in the multipart body. That same multipart object
            // is handed to the retry lambda, so a second attempt reuses it.
            ByteArrayContent byteArrayContent = new ByteArrayContent(content);
            byteArrayContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-zip-compressed");

            MultipartFormDataContent multiPartContent = new MultipartFormDataContent();
            multiPartContent.Add(byteArrayContent);

            return await GetResultWithRetryAsync<T>(() => client.PostAsync(url, multiPartContent));
        }

        protected async Task<StatusModel<T>> UploadAsync<T>(string url, object model, Stream stream)
        {
            // Both contents are disposed once the request, including any retry, has completed.
            // Disposing the StreamContent also disposes the caller's stream.
            using (var multiPartContent = new MultipartFormDataContent())
            using (var streamContent = new StreamContent(stream))
            {
                streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-zip-compressed");
                multiPartContent.Add(streamContent);
                if (model != null)
                {
                    // The optional JSON part is added after the file part.
                    multiPartContent.Add(JsonContent(model));
                }
                return await GetResultWithRetryAsync<T>(() => client.PostAsync(url, multiPartContent));
            }
        }

        /// <summary>
        /// Deserializes the content obtained from API into the required type, based on generic <T>
        /// </summary>
        /// <typeparam name="T">Type to deserialize to</typeparam>
        /// <param name="response">StatusCode and Content of the API response</param>
        /// <returns>StatusModel object</returns>
        protected async Task<StatusModel<T>> GetResultWithRetryAsync<T>(Func<Task<HttpResponseMessage>> responseTask)
        {
            // The factory runs once here. Only a 401 triggers a token refresh and one more call,
            // and that second result is returned whatever its status, so there is no loop.
            var result = await GetResultAsync<T>(responseTask());
            if (result.StatusCode == HttpStatusCode.Unauthorized)
            {
                var tokenResult = await TokenServiceHelper.RefreshSessionTokenInternal();
                if (tokenResult.Success)
                {
                    // Updating first makes the shared client send the new Authorization header on
                    // the repeated request.
                    UpdateToken(tokenResult.Data.AccessToken);
                    //now try again
                    result = await GetResultAsync<T>(responseTask(), true);
                }
            }
            return result;
        }

        /// <summary>
        /// Deserializes the content obtained from API into the required type, based on generic <T>
        /// </summary>
        /// <typeparam name="T">Type to deserialize to</typeparam>
        /// <param name="response">StatusCode and Content of the API response</param>
        /// <returns>StatusModel object</returns>
        protected async Task<StatusModel<T>> GetResultAsync<T>(Task<HttpResponseMessage> responseTask, bool isRepeated = false)
        {
            HttpResponseMessage response = null;
            try
            {
                // Exceptions from sending are swallowed here; further down, the task's Canceled or
                // Faulted status is read instead.
                response = await responseTask;
            }
            catch { }

            var result = StatusModel<T>.FromNow();
            if (response != null)
            {
                if (response.IsSuccessStatusCode)
                {
                    try
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        {
                            // A successful status whose body cannot be read as T falls into the
                            // catch below.
                            result = StatusModel<T>.FromRawContent(stream);
                        }
                    }
                    catch (Exception ex)
                    {
                        //We probably just tried to deserialize a string, we'll use the text to handle this part
                        // (the stream read above is already closed, so the buffered text is read instead)
                        var json = await response.Content.ReadAsStringAsync();
                        // The raw text can be used only when T is string. For any other type, the
                        // deserialization message is returned with Success false.
                        if (json is T text)
                        {
                            result.Data = text;
                        }
                        else
                        {
                            result.Success = false;
                            result.Message = ex.Message;
                        }
                    }
                }
                else
                {
                    // The body is read before the switch so the branches below can report it.
                    var content = await response?.Content?.ReadAsStringAsync();
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.BadRequest:
                        case HttpStatusCode.Unauthorized:
                        case HttpStatusCode.Forbidden:
                        case HttpStatusCode.NotFound:
                            {
                                try
                                {
                                    //Case for specific api calls
                                    if(response.RequestMessage.RequestUri.AbsoluteUri == Urls.Token)
                                    {
                                        
                                        // For the token URL, the body is read as T and flagged as
                                        // an invalid installation token. The break leaves the
                                        // switch, skipping the general message parsing.
                                        result.Data = JsonConvert.DeserializeObject<T>(content);
                                        (result.Data as TokenModel).IsInstallationTokenInvalid = true;
                                        break;
                                    }
                                    //Try to deserialize to get more specific messages
                                    var jResult = JObject.Parse(content);
                                    // Expects a JSON body with Message and an optional ModelState.
                                    // Example: Message "Invalid" with ModelState
                                    // {"Name":["Required"],"Email":["Bad"]} gives "Invalid",
                                    // "Required" and "Bad" on separate lines.
                                    result.ModelState = jResult["ModelState"]?.ToObject<Dictionary<string, string[]>>();
                                    if (result.ModelState != null && result.ModelState.Any())
                                    {
                                        string modelErrors = string.Join(Environment.NewLine,
                                            result.ModelState.SelectMany(x => x.Value));
                                        result.Message = $"{jResult["Message"]}{Environment.NewLine}{modelErrors}";
                                    }
                                    else
                                    {
                                        result.Message = jResult["Message"].ToString();
                                    }
                                }
                                catch
                                {
                                    // Bodies that are not JSON, or that lack the expected keys,
                                    // fall back to the raw text. An empty body falls back to the
                                    // status name, such as "NotFound".
                                    if(string.IsNullOrWhiteSpace(content))
                                    {
                                        result.Message = response.StatusCode.ToString();
                                    }
                                    else
                                    {
                                        result.Message = content;
                                    }
                                    
                                }

                                break;
                            }
                        case HttpStatusCode.InternalServerError:
                        case HttpStatusCode.NotImplemented:
                        // Every other failing status, including server errors, gets the generic
                        // repeat message.
                        default:
                            result.Message = AppResources.UnexpectedErrorAPI_Repeat;
                            break;
                    }
                    // Set for every non-success status; this StatusCode is what lets
                    // GetResultWithRetryAsync detect a 401.
                    result.Success = false;
                    result.StatusCode = response.StatusCode;
                }
                // Also set on success, where it holds whatever message the parsed model carries.
                LastMessage = result.Message;
            }
            else
            {
                // The awaited task has completed by now, so its status tells why no response
                // arrived: canceled, as on an HttpClient timeout, or faulted.
                switch (responseTask.Status)
                {
                    case TaskStatus.Canceled:
                        result.Message = AppResources.CommunicationErrorAPI_Timeout;
                        result.Message += Environment.NewLine;
                        break;
                    case TaskStatus.Faulted:
                        if (responseTask.Exception.InnerExceptions.Any())
                        {
                            // For each inner exception, its own inner exception's message is
                            // preferred when present.
                            result.Message = string.Join(Environment.NewLine,
                                responseTask.Exception.InnerExceptions.Select(e => e.InnerException?.Message ?? e.Message));

                        }
                        else
                        {
                            result.Message = responseTask.Exception.Message;
                        }
                        result.Message += Environment.NewLine;
                        break;
                }

                // The generic communication message is always appended, after the specific reason
                // line when there is one.
                result.Message += AppResources.CommunicationErrorAPI;
                result.Success = false;
                // RequestError records the task status, which separates a transport failure from
                // an HTTP error; an HTTP error sets StatusCode instead.
                result.RequestError = responseTask.Status;
                LastMessage = result.Message;
            }
            return result;

        }
        #endregion

        #region IDispossable Support
        /// <summary>
        /// Only marks the instance disposed; the shared static client and the cache are not
        /// released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
