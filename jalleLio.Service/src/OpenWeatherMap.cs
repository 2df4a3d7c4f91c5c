/*
 * Fetches the current weather for a city from the OpenWeatherMap endpoint and deserializes the
 * JSON into T, reusing one HttpClient per instance.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace jalleLio.Service
{
    public class OpenWeatherMap<T>
    {
        private const string OpenWeatherApi = "http://api.openweathermap.org/data/2.5/weather?q=";
        private const string Key = "YOUR_OPENWEATHERMAP_API_KEY";
        private HttpClient _httpClient = new HttpClient();

        public async Task<T> GetAllWeathers(string city)
        {
            // GetStringAsync throws on a non-success status, so errors reach the caller.
            var result = JsonConvert.DeserializeObject<T>(await _httpClient.GetStringAsync(OpenWeatherApi + city + "&APPID=" + Key));
            return result;
        }
    }
}
