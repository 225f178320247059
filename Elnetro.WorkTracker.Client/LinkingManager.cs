/*
 * Keeps a per-machine key and uses it to sign HTTP calls for check-in, check-out, last check-in,
 * linked user and active-check, and keeps a checked-in elapsed time in the current user's
 * registry. The key lives in a JSON file under the common application data folder, is migrated
 * once from a legacy registry value, and is otherwise created as a new GUID. Each network call
 * builds a fresh HttpClient through GetClient, which sends the key in the "AVG-Authorize" header.
 * Public network methods run their Internal counterpart inside RetryPolicy, passing a "MethodName"
 * entry the retry log reads. Static fields initialize in textual order, so ConfigPath must stay
 * above _clientConfiguration.
 */
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Common;
using Newtonsoft.Json;
using Polly;
using Polly.Registry;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web;
using Microsoft.Win32;
using Polly.Retry;
using Polly.Timeout;

namespace Elnetro.WorkTracker.Client
{
    public static class LinkingManager
    {
        /// <summary>
        /// Resolved once per process; GetClientConfiguration and SaveClientConfiguration both read
        /// it.
        /// </summary>
        private static readonly string ConfigPath = GetConfigurationPath();

        private static string GetConfigurationPath()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Elnetro\WorkTracker"), "app.config");
        }

        /// <summary>
        /// Shared in-memory copy of the JSON file; SaveMachineKey mutates it and rewrites the whole
        /// file, so it is the only source of MUID after startup.
        /// </summary>
        private static readonly ClientConfiguration _clientConfiguration = GetClientConfiguration();

        /// <summary>
        /// Registry path under HKEY_CURRENT_USER holding both ElapsedTime and the legacy MUID
        /// value.
        /// </summary>
        private const string elnetroPath = @"SOFTWARE\Elnetro";
        private const string elapsedTimeKeyName = "ElapsedTime";
        private const string machineKeyKeyName = "MUID";
        /// <summary>
        /// Read from the application's own config, not from the JSON file at ConfigPath; when it is
        /// null, GetClient throws on new Uri and BuildLinkActionUrl falls back to an empty base.
        /// </summary>
        private static readonly string ApiHostBase = ConfigurationManager.AppSettings["ApiHostBase"];
        
        /// <summary>
        /// Serializes read-or-create of the machine key so two threads in this process cannot each
        /// generate and save a different GUID.
        /// </summary>
        private static readonly object LockMachineKey = new object();

        public static bool IsLinked
        {
            // Each read performs a network call under RetryPolicy, so it can block and can throw
            // once retries run out; null comes back only on a 401.
            get
            {
                return !string.IsNullOrEmpty(GetUser());
            }
        }

        /// <summary>
        /// Retries on HttpRequestException, also when .Result wraps it in an AggregateException,
        /// three times after the first attempt with 5 s between, so up to 15 s of waiting. A false
        /// result, or any other exception type, returns on the first attempt.
        /// </summary>
        private static readonly Policy RetryPolicy = Policy
            .HandleInner<HttpRequestException>()
           .WaitAndRetry
              (
                retryCount: 3,
                sleepDurationProvider: (retryCount) => TimeSpan.FromSeconds(5),
                onRetry: (exception, span, context) => Log.Write(Log.LogLevels.Error, nameof(LinkingManager), string.Format("{0}. Error: {1}", context["MethodName"], exception))
            );

        public static bool CheckIn()
        {
            // The dictionary becomes the Polly context; onRetry reads context["MethodName"] to
            // label the log line.
            return RetryPolicy.Execute((ctx, cancelTok) => CheckInInternal(), new Dictionary<string, object>() { { "MethodName", nameof(CheckInInternal) } }, CancellationToken.None);
        }

        public static bool CheckOut(TimeSpan? checkOutTime = null)
        {
            return RetryPolicy.Execute((ctx, cancelTok) => CheckOutInternal(checkOutTime), new Dictionary<string, object>() { { "MethodName", nameof(CheckOutInternal) } }, CancellationToken.None);
        }

        public static TimeSpan GetElapsedTime()
        {
            // CreateSubKey with writable false creates the key if absent and opens it read-only; a
            // missing value makes GetValue return null, which TryParse rejects, giving
            // TimeSpan.Zero.
            using (var rk = Registry.CurrentUser.CreateSubKey(elnetroPath, false))
            {
                if (!TimeSpan.TryParse((string)rk.GetValue(elapsedTimeKeyName), out var elapsedTime))
                {
                    elapsedTime = TimeSpan.Zero;
                }

                return elapsedTime;
            }
        }

        public static ClockingRecord GetLastCheckIn()
        {
            return RetryPolicy.Execute((ctx, cancelTok) => GetLastCheckInInternal(), new Dictionary<string, object>() { { "MethodName", nameof(GetLastCheckInInternal) } }, CancellationToken.None);
        }

        public static string GetMachineKey()
        {
            lock (LockMachineKey)
            {
                string machineKey = ReadMachineKey();

                if (machineKey != null)
                {
                    return machineKey;
                }

                // Reached only when neither the JSON file nor the registry has a key; the new GUID
                // is persisted before it is returned.
                machineKey = GenerateLinkingKey();

                SaveMachineKey(machineKey);

                return machineKey;
            }
        }

        public static string GetUser()
        {
            return RetryPolicy.Execute((ctx, cancelTok) => GetUserInternal(), new Dictionary<string, object>() { { "MethodName", nameof(GetUserInternal) } }, CancellationToken.None);
        }

        public static bool IsActiveCheck()
        {
            return RetryPolicy.Execute((ctx, cancelTok) => IsActiveCheckInternal(), 
                new Dictionary<string, object>() { { "MethodName", nameof(IsActiveCheck) } }, 
                CancellationToken.None);
        }

        public static void SaveElapsedTime(TimeSpan elapsedTime)
        {
            // Stored in TimeSpan's default text form, e.g. 01:15:00, which GetElapsedTime parses
            // back.
            using (var rk = Registry.CurrentUser.CreateSubKey(elnetroPath, true))
            {
                rk.SetValue(elapsedTimeKeyName, elapsedTime.ToString());
            }
        }

        internal static string BuildLinkActionUrl(ActionType action)
        {
            // Called for every action, including None, so a key is created and saved even when
            // only the base URL is returned.
            string machineKey = Base64Encode(GetMachineKey());

            string url = ApiHostBase ?? "";

            if (action != ActionType.None)
            {
                url += $"/clocking/{(action == ActionType.Link ? "link" : "unlink")}?key='{machineKey}'";
            }

            return url;
        }

        private static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        private static bool CheckInInternal()
        {
            Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "CheckInInternal. Init");

            try
            {
                // Blocking on .Result wraps failures in AggregateException; the rethrow below lets
                // RetryPolicy see an inner HttpRequestException and retry.
                var response = GetClient().GetAsync("api/checkin").Result;

                if (!response.IsSuccessStatusCode)
                {
                    Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(CheckInInternal)}. Error : {response.StatusCode:G}");
                }
                else
                {
                    Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "CheckInInternal. Success");
                }

                // A non-success status returns false instead of throwing, so it is not retried.
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(CheckInInternal)}. Error : {ex}");
                throw;
            }            
        }

        private static bool CheckOutInternal(TimeSpan? checkOutTime)
        {
            Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "CheckOutInternal. Init");

            try
            {
                string checkoutUri = "api/checkout";

                if (checkOutTime.HasValue)
                {
                    // With checkOutTime 17:30 and a stored span of 1:15 this yields
                    // api/checkout?time=17:30:00&span=01:15:00, using TimeSpan's default
                    // formatting.
                    checkoutUri += $"?time={checkOutTime}&span={GetElapsedTime()}";
                }
                else
                {
                    // Parameters are still sent, with empty values.
                    checkoutUri += "?time=&span=";
                }

                var response = GetClient().GetAsync(checkoutUri).Result;

                if (!response.IsSuccessStatusCode)
                {
                    var errorMessage = response.Content.ReadAsStringAsync().Result;
                    Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(CheckOutInternal)}. Error : {response.StatusCode:G} ({errorMessage})");
                }
                else
                {
                    Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "CheckOutInternal. Success");
                }

                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(CheckOutInternal)}. Error : {ex}");
                throw;
            }
        }

        private static string GenerateLinkingKey()
        {
            // Default GUID format, 36 characters with hyphens.
            return Guid.NewGuid().ToString();
        }

        private static HttpClient GetClient()
        {
            Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "GetClient. Init");

            try
            {
                var machineKey = GetMachineKey();

                Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "GetClient. MachineKey obtained");

                // A new client per call; relative paths such as "api/checkin" resolve against
                // BaseAddress, so a base without a trailing slash has its last segment replaced.
                var httpClient = new HttpClient
                {
                    BaseAddress = new Uri(ApiHostBase)                    
                };                

                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The server identifies the machine by this raw key, whereas BuildLinkActionUrl
                // sends it Base64-encoded.
                httpClient.DefaultRequestHeaders.Add("AVG-Authorize", machineKey);

                return httpClient;
            }
            catch (Exception ex)
            {
                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(GetClient)}. Error : {ex}");
                throw;
            }
        }

        private static ClientConfiguration GetClientConfiguration()
        {
            // A missing file is created empty; reading it then yields null from DeserializeObject,
            // replaced by a default ClientConfiguration.
            if (!File.Exists(ConfigPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
                File.WriteAllText(ConfigPath, string.Empty);
            }

            return JsonConvert.DeserializeObject<ClientConfiguration>(File.ReadAllText(ConfigPath)) ?? new ClientConfiguration();
        }

        private static ClockingRecord GetLastCheckInInternal()
        {
            Log.Write(Log.LogLevels.Error, nameof(LinkingManager), "GetLastCheckInInternal. Init");

            try
            {
                var response = GetClient().GetAsync("api/lastcheckin").Result;                

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<ClockingRecord>(response.Content.ReadAsStringAsync().Result);
                }

                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(GetLastCheckInInternal)}. Error : {response.StatusCode:G}");

                // HttpException is not an HttpRequestException, so a non-success status is logged
                // twice and rethrown without retries.
                throw new HttpException((int)response.StatusCode, response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(GetLastCheckInInternal)}. Error : {ex}");
                throw;
            }
        }

        private static string GetUserInternal()
        {
            Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "GetUserInternal. Init");

            try
            {
                var response = GetClient().GetAsync("api/linkeduser").Result;

                // A 401 is treated as "not linked" and returns null, which makes IsLinked false,
                // rather than an error.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Log.Write(Log.LogLevels.Info, nameof(LinkingManager), "GetUserInternal. Unauthorized. Clave no registrada o no activa.");
                    return null;
                }

                // Other non-success statuses throw, as in GetLastCheckInInternal.
                if (!response.IsSuccessStatusCode)
                    throw new HttpException((int)response.StatusCode, response.ReasonPhrase);

                // A body of "null" or one without Id gives a null result.
                object result = ((dynamic)JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result))?.Id;

                Log.Write(Log.LogLevels.Info, nameof(LinkingManager), $"{nameof(GetUserInternal)}. End: {result}");

                // The dynamic cast converts the JSON Id value to string; a missing Id stays null.
                return (string)(dynamic)result;
            }
            catch (Exception ex)
            {
                Log.Write(Log.LogLevels.Error, nameof(LinkingManager), $"{nameof(GetUserInternal)}. Error : {ex}");
                throw;
            }
        }        

        private static bool IsActiveCheckInternal()
        {
            // No try/catch here; GetStringAsync throws HttpRequestException on a non-success
            // status, so unlike the other calls, error statuses are retried. The body must be a
            // JSON boolean.
            return JsonConvert.DeserializeObject<bool>(GetClient().GetStringAsync("api/isactivecheck").Result);
        }

        private static string ReadMachineKey()
        {
            // The JSON file takes precedence; the registry is consulted only when it holds no key.
            if (!string.IsNullOrEmpty(_clientConfiguration.MUID))
            {
                return _clientConfiguration.MUID;
            }

            // Opened writable because a found legacy value is deleted after migration; a missing
            // key means no stored key.
            using (var rk = Registry.CurrentUser.OpenSubKey(elnetroPath, true))
            {
                if (rk == null) return null;

                var storedKey = (string) rk.GetValue(machineKeyKeyName);
                if (string.IsNullOrEmpty(storedKey)) return null;

                // Saved to the JSON file before the registry value is removed, so if the save
                // throws, the legacy value stays for the next attempt.
                SaveMachineKey(storedKey);
                // Only the key's value is deleted; the ElapsedTime value under the same path stays.
                rk.DeleteValue(machineKeyKeyName);

                return storedKey;
            }
        }

        private static void SaveMachineKey(string machineKey)
        {
            // Updates the shared configuration in memory; SaveClientConfiguration then overwrites
            // the file with the full object.
            _clientConfiguration.MUID = machineKey;
            SaveClientConfiguration();
        }

        private static void SaveClientConfiguration()
        {
            var content = JsonConvert.SerializeObject(_clientConfiguration);

            // Replaces the whole file, dropping any content not represented in
            // ClientConfiguration.
            File.WriteAllText(ConfigPath, content);
        }

        /// <summary>
        /// Selects the path BuildLinkActionUrl appends; None returns only the base, and any value
        /// other than Link produces the unlink path.
        /// </summary>
        public enum ActionType
        {
            None = 0,
            Link = 1,
            Unlink = 2,
        }
    }
}
