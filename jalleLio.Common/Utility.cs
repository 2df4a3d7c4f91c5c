using System;
using System.Globalization;

namespace jalleLio.Common
{
    public static class Utility
    {
        /// <summary>
        /// Culture of a language index as jalleLio.Domain.Enum.LanguageType numbers them:
        /// 0 English, 1 Tamil, 2 Hindi, 3 Telugu. Any other index throws
        /// ArgumentOutOfRangeException, which the caller catches and keeps the old culture.
        /// </summary>
        public static CultureInfo GetCultureInfo(byte languageType)
        {
            switch (languageType)
            {
                case 0:
                    return new CultureInfo("en-US");
                case 1:
                    return new CultureInfo("ta-IN");
                case 2:
                    return new CultureInfo("hi-IN");
                case 3:
                    return new CultureInfo("te-IN");
                default:
                    throw new ArgumentOutOfRangeException(nameof(languageType), languageType, "Unknown language index");
            }
        }
    }
}
