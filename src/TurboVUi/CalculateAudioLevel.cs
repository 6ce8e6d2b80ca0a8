/*
 * Meters the level of 8-bit unsigned audio written into a two-second circular buffer. The
 * constructor starts a background thread and Dispose stops it. Each pass, about every 50 ms, reads
 * one block of sampleRate / animationRate bytes if that many are buffered, and sums the squares of
 * every skiprate-th sample's distance from mid-scale. The last two block sums give an RMS level
 * from 0 to 255, which also feeds a three-second peak hold. The getters return raw levels, or map
 * them through two 256-entry tables to decibels relative to 128 and to meter steps.
 */
using System;
using System.Linq;
using System.Threading;
using Shared;

namespace TurboVUi
{
    public class CalculateAudioLevel
    {
        /// <summary>
        /// Two slots, so the average covers the last two passes.
        /// </summary>
        uint[] avgSamples = new uint[2];
        int avgSamplePtr = 0;
        CircularBuffer stream;
        bool isRunning;
        Thread thread;
        /// <summary>
        /// The constructor overwrites this default.
        /// </summary>
        int skiprate = 20; //check every 20th sample

        float currentAverage = 0;
        byte peakHoldValue;
        DateTime peakTimer;

        float[] dbLookup;
        int[] graphLookup;

        private const int graphSteps = 256;

        int sampleRate = 0;
        const int inputRefLevel = 128;
        const int animationRate  = 20;
        int samplesPerBlock = 0;
        const int peakHoldTime = 3000; //ms
        const int evalTime = 50; //ms

        const float meterMin = -20;
        const float meterMax = 6;
        const float dbSpan = 26;
        /// <summary>
        /// Equals 256 / 26, so the dbSpan from meterMin to meterMax covers all 256 graph steps.
        /// </summary>
        const float stepsPerDb = 9.846154f;

        public CalculateAudioLevel(int sampleRate, int animationRate, int skiprate)
        {
            this.sampleRate = sampleRate;
            this.skiprate = skiprate;
            // Example: 8000 Hz at 20 per second gives blocks of 400 bytes.
            samplesPerBlock = sampleRate / animationRate;
            // At one byte per sample, sampleRate * 2 bytes holds two seconds.
            stream = new CircularBuffer(sampleRate * 2); //2 full seconds of data.
            CalculateDBLookup();

            isRunning = true;
            thread = new Thread(CalculateSamples);
            thread.Name = "CalculateDb CalculateSamples";
            thread.IsBackground = true;
            thread.Start();
        }

        ~CalculateAudioLevel()
        {
            Dispose();
        }

        public void Dispose()
        {
            isRunning = false;
            // Waits up to 2 s for the loop to see isRunning cleared, then aborts the thread.
            if (thread.Join(2000) == false)
                thread.Abort();   
        }

        private void CalculateDBLookup()
        {
            this.dbLookup = new float[graphSteps];
            this.graphLookup = new int[graphSteps];


            for (int i = 0; i < graphSteps; i++)
            {
                // Relative to 128: 0 gives negative infinity, 128 gives 0 dB and 255 gives about
                // +6 dB.
                dbLookup[i] = (float)(20 * Math.Log10((double)i / (double)inputRefLevel));
                // Negative infinity and anything under -20 dB clamp to 0. For 128: 20 × 9.846
                // gives 196. For 255: 25.99 × 9.846 gives 255, so every entry fits in a byte.
                graphLookup[i] = (int)Math.Max(0, (dbLookup[i] - meterMin) * stepsPerDb);
            }
        }


        public void WriteData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("Data cannot be null.");
            try
            {
                // Any exception from the buffer stays inside WriteData.
                stream.Write(data);
            }
            catch (Exception)
            {

            }
        }

        private void CalculateSamples()
        {
            while (isRunning)
            {
                try
                {
                    DateTime startTime = DateTime.Now;
                    uint sampleSum = 0;

                    // With less than a block buffered the sum stays 0 and the peak is offered 0,
                    // which lowers it only after the hold has run out.
                    if (stream.GetLength() >= samplesPerBlock)
                    {
                        byte[] block = stream.Read(samplesPerBlock);
                        int i = 0;
                        while (i < block.Length)
                        {
                            // The distance from 127 is doubled, giving 0 to 256. Example: byte 200
                            // gives 146.
                            uint amplitude = (uint)(Math.Abs(block[i] - 127) * 2);
                            sampleSum += amplitude * amplitude;
                            i += skiprate;
                        }
                    }
                    else
                    {
                        UpdatePeakValue(0);
                    }

                    // The sum goes into the ring slot, even when it is 0, so silence pulls the
                    // average down.
                    avgSamples[avgSamplePtr] = sampleSum;
                    avgSamplePtr = (avgSamplePtr + 1) % avgSamples.Length;

                    UpdateAverage();

                    UpdatePeakValue((byte)currentAverage);
                    int elapsedMs = (int)DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    // Sleeps for the rest of the 50 ms budget, or at least 10 ms when a pass
                    // overruns.
                    if (elapsedMs < evalTime)
                        Thread.Sleep(evalTime - elapsedMs);
                    else
                        Thread.Sleep(10);

                }
                catch
                {

                }
            }
        }

        private void UpdatePeakValue(byte val)
        {
            // A higher value replaces the peak and restarts the hold. A lower one replaces it only
            // after 3000 ms. Example: a peak of 200 followed by values of 50 drops to 50 three
            // seconds later.
            if (val > peakHoldValue)
            {
                peakHoldValue = val;
                peakTimer = DateTime.Now;
            }
            else
            {
                TimeSpan ts = DateTime.Now.Subtract(peakTimer);
                if (ts.TotalMilliseconds >= peakHoldTime)
                {
                    peakHoldValue = val;
                    peakTimer = DateTime.Now;
                }
            }
        }

        private void UpdateAverage()
        {
            try
            {
                uint sum = 0;
                for (int i = 0; i < avgSamples.Length; i++)
                {
                    sum = sum + avgSamples[i];
                }

                // Example: 400-byte blocks and skiprate 20 give 400 × 2 / 20 = 40 counted samples.
                // If each amplitude is 100, the sum is 400000, the mean 10000 and the level 100.
                // When samplesPerBlock × 2 is below skiprate the divisor is 0, the integer
                // division throws, and the catch sets the level to 0.
                currentAverage = (uint)Math.Sqrt((sum / ((uint)(samplesPerBlock * avgSamples.Length / skiprate))));
            }
            catch
            {
                currentAverage = 0;
            }
        }



        /// <summary>
        /// Clamps the float level to the byte range 0–255 used to index both lookup tables.
        /// </summary>
        public byte GetAverageRaw()
        {
            float cAvg = currentAverage;
            if (cAvg > 255)
                return 255;

            if (cAvg < 0)
                return 0;

            return (byte)cAvg;
        }

        public byte GetPeakRaw()
        {
            return peakHoldValue;
        }

        public float  GetAverageDb()
        {
            byte level = GetAverageRaw();

            // A raw level of 0 gives negative infinity.
            return dbLookup[level];

            
        }

        public float GetPeakDb()
        {
            byte level = GetPeakRaw();

            return dbLookup[level];
            
        }

        public byte GetAverageGraph()
        {
            byte level = GetAverageRaw();

            return (byte)graphLookup[level];
            
        }

        //0-255
        public byte GetPeakGraph()
        {
            // The table's values run from 0 to 255, so the cast loses nothing.
            byte level = GetPeakRaw();


            return (byte)graphLookup[level];
        }
    }
}
