namespace Shared
{
    public static class GPSFormatter
    {
        public static string FormatGPSCoords(double lat, double lon)
        {
            string s = FormatGPSValue(lat) + ", " + FormatGPSValue(lon);
            return s;
        }

        public static string FormatGPSValue(double latOrLon)
        {
            string st = string.Format("{0:0.000000}", latOrLon);
            return st;
        }
    }
}
