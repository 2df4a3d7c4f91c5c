using System;
using System.Globalization;
using jalleLio.Common;
using jalleLio.Domain.Enum;
using jalleLio.Resources.ErrorMessageResources;
using jalleLio.Resources.LabelResources;
using jalleLio.Resources.MessageResources;
using Xunit;

namespace jalleLio.Tests
{
    /// <summary>
    /// The language switch of App.ReceivedLanguage: Utility.GetCultureInfo maps the stored
    /// language index to a culture, which is then set on the three resource classes.
    /// </summary>
    [Collection(ResourceCulture.Name)]
    public class ResourceCultureTests : IDisposable
    {
        private readonly CultureInfo _label = Label.Culture, _message = Message.Culture, _error = ErrorMessage.Culture;

        [Theory]
        [InlineData(LanguageType.English, "en")]
        [InlineData(LanguageType.Tamil, "ta")]
        [InlineData(LanguageType.Hindi, "hi")]
        [InlineData(LanguageType.Telugu, "te")]
        public void EachLanguageIndexSwitchesTheResources(LanguageType language, string languageCode)
        {
            CultureInfo culture = Utility.GetCultureInfo((byte)language);
            Assert.Equal(languageCode, culture.TwoLetterISOLanguageName);

            Message.Culture = culture;
            Label.Culture = culture;
            ErrorMessage.Culture = culture;

            // Lookups now go through the chosen culture; a text not translated for it falls back
            // to the neutral (English) one instead of coming back empty.
            Assert.Same(culture, ErrorMessage.Culture);
            Assert.Equal(ErrorMessage.ResourceManager.GetString("MobileNoRequired", culture), ErrorMessage.MobileNoRequired);
            Assert.False(string.IsNullOrEmpty(ErrorMessage.MobileNoRequired));
        }

        [Fact]
        public void UnknownLanguageIndexFails()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Utility.GetCultureInfo(4));
        }

        public void Dispose()
        {
            Label.Culture = _label;
            Message.Culture = _message;
            ErrorMessage.Culture = _error;
        }
    }

    /// <summary>
    /// Tests that read or switch the static resource culture run one at a time.
    /// </summary>
    [CollectionDefinition(Name)]
    public class ResourceCulture
    {
        public const string Name = "Resource culture";
    }
}
