namespace jalleLio.Domain.Entities
{
    using Zendabex.Entity;

    /// <summary>
    /// BusCity
    /// </summary>
    public class BusCity : BaseEfEntity
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the city identifier.
        /// </summary>
        /// <value>
        /// The city identifier.
        /// </value>
        public long PlaceId
        {
            // The doc comments call PlaceId and PlaceName a city identifier and a city name.
            get
            {
                return Get<long>(nameof(PlaceId));
            }

            set
            {
                Set(value, nameof(PlaceId));
            }
        }
        /// <summary>
        /// Gets or sets the name of the city.
        /// </summary>
        /// <value>
        /// The name of the city.
        /// </value>
        public string PlaceName
        {
            get
            {
                return Get<string>(nameof(PlaceName));
            }

            set
            {
                Set(value, nameof(PlaceName));
            }
        }
        #endregion
    }
}
