/*
 * Plain pair of a chart id and its display name; both properties only read and write private
 * fields and raise no change notifications.
 */
namespace jalleLio.Domain.CustomEntities
{
    /// <summary>
    /// Astrology chart style.
    /// </summary>
    public class AstrologyChartStyle
    {
        private string chartId;
        private string chartName;

        public string ChartId
        {
            get { return chartId; }
            set { chartId = value; }
        }

        public string ChartName
        {
            get { return chartName; }
            set { chartName = value; }
        }
    }
}
