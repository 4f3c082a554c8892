// Stand-in for the PreciseLocale plugin (device locale, taken from the current .NET culture).
using System.Globalization;

public static class PreciseLocale
{
    /// <summary>
    /// The two-letter region of the current culture (on Linux it follows LANG, so de_DE.UTF-8
    /// gives "DE"); empty when the culture names no region.
    /// </summary>
    public static string GetRegion()
    {
        string cultureName = CultureInfo.CurrentCulture.Name;
        if (string.IsNullOrEmpty(cultureName))
            return string.Empty;
        try
        {
            return new RegionInfo(cultureName).TwoLetterISORegionName;
        }
        catch (System.ArgumentException)
        {
            return string.Empty;
        }
    }
}
