/*
 * Formats an amount as a whole number with Russian digit grouping and shortens large values with K
 * suffixes.
 */
using System.Globalization;

public class MoneyFormatter
{
    public static string Format(float money)
    {
        string letter = string.Empty;

        // Example: 2,500,000 becomes 2 500K and 150,000,000 becomes 150KK.
        while (money >= 100000)
        {
            money /= 1000;
            letter += "K";
        }

        return string.Format(CultureInfo.GetCultureInfo("ru-RU"), "{0:n0}", money) + letter; // и не отображает копейки (0:n2)
    }
}
