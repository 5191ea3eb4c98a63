/*
 * Fetches LEGO set details, alternate builds, part lists and minifigures from the Rebrickable REST
 * API and deserializes the JSON bodies into response objects, showing alert dialogs rather than
 * throwing when something fails. Each public method builds a relative URL with a helper, and
 * GetResponse then checks connectivity and sends a GET through a fresh client. GetResponse returns
 * null after an alert when there is no network or the request throws. Callers then return default
 * for a null or unsuccessful response; only GetSetBySetNumber passes through ReadResult, which
 * also alerts on error status codes.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rebrickable.Api.Reponses;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Rebrickable.Api
{
    public class RebrickableApiClient
    {
        /// <summary>
        /// Because this is an expression-bodied property, the environment is read on each access,
        /// so setting REBRICKABLE_BASE_URL redirects later requests; the default is used only when
        /// the variable is unset.
        /// </summary>
        private static string BASE_URL => Environment.GetEnvironmentVariable("REBRICKABLE_BASE_URL") ?? @"https://rebrickable.com/api/v3/lego";
        private const string API_KEY = @"YOUR_REBRICKABLE_API_KEY";

        public static async Task<GetSetResponse> GetSetBySetNumber(string setNumber)
        {
            // The response is disposed when the method returns, which happens after the body has
            // already been read and deserialized.
            using var result = await GetResponse(GetSetBySetNumberUrl(setNumber));

            if (result is null)
            {
                return default;
            }

            // ReadResult yields null after showing its dialog on failure; the emptiness check
            // below also catches a successful response with an empty body.
            var jsonResult = await ReadResult(result, $"Set number {setNumber} not found.");

            if (!string.IsNullOrEmpty(jsonResult))
            {
                return JsonConvert.DeserializeObject<GetSetResponse>(jsonResult);
            }

            return default;
        }

        public static async Task<GetAlternativeBuildsResponse> GetAlternativeBuildsBySetNumber(string setNumber)
        {
            using var result = await GetResponse(GetAlternativeSetsBySetUrl(setNumber));

            if (result is null)
            {
                return default;
            }

            // Unlike GetSetBySetNumber, a non-success status here returns null without any dialog,
            // so the caller cannot tell a 404 from other errors.
            if (result.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<GetAlternativeBuildsResponse>(await result.Content.ReadAsStringAsync());
            }

            return default;
        }

        public static async Task<GetPartsBySetResponse> GetPartListBySetNumber(string setNumber)
        {
            using var result = await GetResponse(GetPartsBySetUrl(setNumber));

            if (result is null)
            {
                return default;
            }

            if (result.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<GetPartsBySetResponse>(await result.Content.ReadAsStringAsync());
            }

            return default;
        }


        public static async Task<GetMinifigsBySetResponse> GetMinifigsBySetNUmber(string setNumber)
        {
            using var result = await GetResponse(GetMinifigsBySetUrl(setNumber));

            if (result is null)
            {
                return default;
            }

            if (result.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<GetMinifigsBySetResponse>(await result.Content.ReadAsStringAsync());
            }

            return default;
        }

        /// <summary>
        /// For a 2xx status, returns the body text. A 404 shows the caller's message, and any other
        /// status shows its number and reason phrase, for example "Code: 500". In both failure
        /// cases it returns null only after the dialog has been awaited.
        /// </summary>
        static async Task<string> ReadResult(HttpResponseMessage response, string notFoundString)
        {
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    await UserDialogs.Instance.AlertAsync($"{notFoundString}", "Oops", null, default);
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync($"Error getting data." + Environment.NewLine + Environment.NewLine + $"Code: {(int)response.StatusCode}{Environment.NewLine}Message: {response.ReasonPhrase}", "Oops", null, default);
                }
            }

            return null;
        }

        static HttpClient GetClient()
        {
            // A new client is built per request and disposed once it has answered. The trailing
            // slash on BaseAddress keeps "/lego" when relative paths like "sets/..." are resolved;
            // without it that segment would be replaced.
            var client = new HttpClient
            {
                BaseAddress = new Uri(BASE_URL + "/"),
                DefaultRequestHeaders =
                {
                    Accept = { new MediaTypeWithQualityHeaderValue("application/json") }
                }
            };

            return client;
        }

        /// <summary>
        /// A non-success status is not an exception, so it is returned to the caller as a normal
        /// response. GetAsync buffers the body by default, so the caller can still read it after
        /// the client is disposed at the end of this method.
        /// </summary>
        static async Task<HttpResponseMessage> GetResponse(string url)
        {
            if (Connectivity.NetworkAccess is NetworkAccess.None)
            {
                await UserDialogs.Instance.AlertAsync($"No internet... Please check your connection.", "Oops", null, default);
                return null;
            }

            using var api = GetClient();

            try
            {
                return await api.GetAsync(url);
            }
            catch (Exception ex)
            {
                await UserDialogs.Instance.AlertAsync($"Unexpected error" + Environment.NewLine + Environment.NewLine +
                    $"{ex.Message}" + Environment.NewLine + Environment.NewLine +
                    $"Please try again later.", "Oops", null, default);
            }

            return null;
        }

        static string GetPartsBySetUrl(string setNumber)
        {
            // page_size=1000 asks for up to 1000 entries in a single page, and only that first
            // page is requested. The flags ask for minifigure parts and color details to be
            // included with each entry.
            return $"sets/{setNumber}/parts?key={API_KEY}&page_size=1000&inc_minifig_parts=1&inc_color_details=1";
        }

        static string GetAlternativeSetsBySetUrl(string setNumber)
        {
            return $"sets/{setNumber}/alternates?key={API_KEY}";
        }

        static string GetSetBySetNumberUrl(string setNumber)
        {
            return $"sets/{setNumber}?key={API_KEY}";
        }

        static string GetMinifigsBySetUrl(string setNumber)
        {
            // Minifigures come from the top-level minifigs endpoint filtered by the in_set_num
            // query parameter, not from a path under sets/.
            return $"minifigs?in_set_num={setNumber}&key={API_KEY}";
        }
    }
}
