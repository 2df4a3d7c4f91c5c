/*
 * Gives callers a typed weather lookup by city by passing it to one
 * OpenWeatherMap<WeatherMainModel> instance per object; any failure reaches the caller unchanged.
 */
using jalleLio.Domain.Entities;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace jalleLio.Service
{
    public class WeatherServices
    {
        private OpenWeatherMap<WeatherMainModel> _openWeatherRest = new OpenWeatherMap<WeatherMainModel>();

        public async Task<WeatherMainModel> GetWeatherDetails(string city)
        {
            var data = await _openWeatherRest.GetAllWeathers(city);
            return data;
        }
    }
}
