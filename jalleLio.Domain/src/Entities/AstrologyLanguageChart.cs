/*
 * Entity holding two observable collections, chart styles and languages. They are plain
 * auto-properties, so replacing either collection raises no change notice.
 */
using jalleLio.Domain.CustomEntities;
using System.Collections.ObjectModel;
using Zendabex.Entity;

namespace jalleLio.Domain.Entities
{
    public class AstrologyLanguageChart : BaseEfEntity
    {
        public ObservableCollection<AstrologyChartStyle> ChartStyle { get; set; }
        public ObservableCollection<AstrologyLanguage> Language { get; set; }
    }
}
