using ComponentFactory.Krypton.Toolkit;
using System.Runtime.CompilerServices;

namespace SelvoRix
{
    public static class TrackbarHelper
    {
        // Retrieves the current trackbar setting as a normalized value (0.0 to 1.0)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetPercentFromTrackbar(KryptonTrackBar trackbar)
        {
            return GetPercentFromMinMaxValue(trackbar.Minimum, trackbar.Maximum, trackbar.Value);
        }

        // Calculates the normalized percentage (0.0 to 1.0) from given parameters
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float GetPercentFromMinMaxValue(int min, int max, int val)
        {
            // When max equals min the divisor is zero, so float division yields NaN or infinity
            // rather than throwing; the result is unclamped.
            return (float)(val - min) / (float)(max - min);
        }

        // Sets the trackbar to the value matching a normalized percentage (0.0 to 1.0)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTrackbarFromPercent(KryptonTrackBar trackbar, float percent)
        {
            trackbar.Value = GetTrackbarValueFromPercent(trackbar.Minimum, trackbar.Maximum, percent);
        }

        // Translates a normalized percentage (0.0 to 1.0) into its integer trackbar equivalent
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTrackbarValueFromPercent(int min, int max, float percent)
        {
            // The cast truncates toward zero, e.g. min 0, max 10, percent 0.59 gives 5.9, stored
            // as 5.
            var trackbarValue = (int)(min + ((max - min) * percent));
            // Percent outside 0 to 1 lands outside the range; clamping keeps the assignment to
            // Value within Minimum and Maximum.
            if (trackbarValue < min)
            {
                return min;
            }
            if (trackbarValue > max)
            {
                return max;
            }
            return trackbarValue;
        }
    }
}
