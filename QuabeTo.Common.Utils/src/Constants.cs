/*
 * Holds shared values used across the code: HTML entity strings, a default currency code, failure
 * limits for payment types and PIN entry, a country code, two address ids and language codes. The
 * fields are public static but neither const nor readonly, so any code can reassign them at run
 * time and every reader sees the change.
 */
namespace QuabeTo.Common.Utils
{
    //util class to store all public labels used mutiple locations
    public static class Constants
    {
        public static string HTML_TOKEN_SYMBOL = "&#9921;";

        public static string HTML_SPACE_SYMBOL = "&nbsp;";

        public static string DefaultCurrencyCode = "USD";

        public static int MAX_PAYMENT_TYPE_FAILS = 3;

        public static int MAX_PIN_FAILS = 3;

        public static string COUNTRY_CODE_CHINA = "CN";
        public static int ADDRESS_ID_SHENZHEN = 274; //id for Shenzhen
        public static int ADDRESS_ID_TORONTO = 2; //id for Toronto


        public static string LANGUAGE_CODE_ENGLISH = "EN";
        public static string LANGUAGE_CODE_HUNGARIAN = "HU";
        public static string LANGUAGE_CODE_CHINESE_MODERN = "CH-HANS";
        public static string LANGUAGE_CODE_CHINESE_TRADITIONAL = "CH-HANT";
        public static string LANGUAGE_CODE_KOREAN = "KO";
        public static string LANGUAGE_CODE_JAPANESE = "JA";
        public static string LANGUAGE_CODE_VIETNAMESE = "VI";

    }
}
