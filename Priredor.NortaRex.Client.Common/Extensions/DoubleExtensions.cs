/*
 * Converts temperatures between Celsius and Fahrenheit; e.g. 100 °C gives 100*9/5+32 = 212 °F, and
 * 212 °F gives back 100.
 */
namespace Priredor.NortaRex.Client.Common.Extensions
{
    public static class DoubleExtensions
    {
        public static double ToFahrenheit(this double celsius)
        {
            return celsius * 9 / 5 + 32;
        }

        public static double ToCelsius(this double fahrenheit)
        {
            return (fahrenheit - 32) * 5 / 9;
        }
    }
}
