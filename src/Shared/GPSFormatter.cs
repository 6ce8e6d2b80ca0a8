/*
 * Prints each coordinate with six decimals in the current culture and joins the pair with ", ":
 * (1.5, -2) gives "1.500000, -2.000000".
 */
namespace Shared
{
    public static class GPSFormatter
    {
        public static string FormatGPSCoords(double lat, double lon)
        {
            return FormatGPSValue(lat) + ", " + FormatGPSValue(lon);
        }

        public static string FormatGPSValue(double latOrLon)
        {
            return string.Format("{0:0.000000}", latOrLon);
        }
    }
}
