/*
 * Maps a weather JSON response with Newtonsoft: a place name, a temperature and humidity block, a
 * list of conditions, wind, and a system block with the country. The lowercase property names
 * match the JSON keys even where no JsonProperty is given.
 */
using System.Collections.Generic;
using jalleLio.Domain.Entities;
using Newtonsoft.Json;

namespace jalleLio.Domain.Entities
{
    /// <summary>
    /// Weather main model.
    /// </summary>
    public class WeatherMainModel
    {
        [JsonProperty("name")]
        public string name { get; set; }

        public WeatherTempDetails main { get; set; }

        /// <summary>
        /// A list, since the weather key holds an array of condition entries.
        /// </summary>
        public List<WeatherSubDetails> weather { get; set; }

        public WeatherWindDetails wind { get; set; }

        public WeatherSysDetails sys { get; set; }
    }

    /// <summary>
    /// Weather sub details.
    /// </summary>
    public class WeatherSubDetails
    {
        [JsonProperty("main")]
        public string main { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("icon")]
        public string icon { get; set; }
    }

    /// <summary>
    /// Weather system details.
    /// </summary>
    public class WeatherSysDetails
    {
        [JsonProperty("country")]
        public string country { get; set; }
    }

    /// <summary>
    /// Weather temp details.
    /// </summary>
    public class WeatherTempDetails
    {
        /// <summary>
        /// Typed as string, so a numeric JSON value is read in as its text and must be parsed
        /// before arithmetic.
        /// </summary>
        [JsonProperty("temp")]
        public string temp { get; set; }

        [JsonProperty("humidity")]
        public string humidity { get; set; }
    }

    /// <summary>
    /// Weather wind details.
    /// </summary>
    public class WeatherWindDetails
    {
        [JsonProperty("speed")]
        public string speed { get; set; }
    }
}
