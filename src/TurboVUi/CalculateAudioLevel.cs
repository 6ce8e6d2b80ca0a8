using System;
using System.Linq;
using System.Threading;
using Shared;

namespace TurboVUi
{
    public class CalculateAudioLevel
    {
        uint[] avgSamples = new uint[2];
        int avgSamplePtr = 0;
        CircularBuffer stream;
        bool isRunning;
        Thread thread;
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
        const float stepsPerDb = 9.846154f;

        public CalculateAudioLevel(int sampleRate, int animationRate, int skiprate)
        {
            this.sampleRate = sampleRate;
            this.skiprate = skiprate;
            samplesPerBlock = sampleRate / animationRate;
            stream = new CircularBuffer(sampleRate * 2); //2 full seconds of data.
            CalculateDBLookup();

            isRunning = true;
            thread = new Thread(CalulateSamples);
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
            if (thread.Join(2000) == false)
                thread.Abort();   
        }

        private void CalculateDBLookup()
        {
            this.dbLookup = new float[graphSteps];
            this.graphLookup = new int[graphSteps];


            for (int i = 0; i < graphSteps; i++)
            {
                dbLookup[i] = (float)(20 * Math.Log10((double)i / (double)inputRefLevel));
                graphLookup[i] = (int)Math.Max(0, (dbLookup[i] - meterMin) * stepsPerDb);
            }
        }


        public void WriteData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("Data cannot be null.");
            try
            {
                stream.Write(data);
            }
            catch (Exception)
            {

            }
        }

        private void CalulateSamples()
        {
            while (isRunning)
            {
                try
                {
                    DateTime startTime = DateTime.Now;
                    uint sampleSum = 0;

                    if (stream.GetLength() >= samplesPerBlock)
                    {
                        byte[] tmp = stream.Read(samplesPerBlock);
                        int i = 0;
                        while (i < tmp.Length)
                        {
                            uint tmp2 = (uint)(Math.Abs(tmp[i] - 127) * 2);
                            sampleSum += tmp2 * tmp2;
                            i += skiprate;
                        }
                    }
                    else
                    {
                        UpdatePeakValue(0);
                    }

                    avgSamples[avgSamplePtr] = sampleSum;
                    avgSamplePtr = (avgSamplePtr + 1) % avgSamples.Length;

                    UpdateAverage2();

                    UpdatePeakValue((byte)currentAverage);
                    int x1 = (int)DateTime.Now.Subtract(startTime).TotalMilliseconds;
                    if (x1 < evalTime)
                        Thread.Sleep(evalTime - x1);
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

        private void UpdateAverage2()
        {
            try
            {
                uint sum = 0;
                for (int i = 0; i < avgSamples.Length; i++)
                {
                    sum = sum + avgSamples[i];
                }

                var mean = (uint)Math.Sqrt((sum / ((uint)(samplesPerBlock * avgSamples.Length / skiprate))));
                currentAverage = (float)mean;
            }
            catch
            {
                currentAverage = 0;
            }
        }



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
            byte db = GetAverageRaw();

            return dbLookup[db];

            
        }

        public float GetPeakDb()
        {
            byte db = GetPeakRaw();

            return dbLookup[db];
            
        }

        public byte GetAverageGraph()
        {
            byte db = GetAverageRaw();

            return (byte)graphLookup[db];
            
        }

        //0-255
        public byte GetPeakGraph()
        {
            byte db = GetPeakRaw();


            return (byte)graphLookup[db];
        }
    }
}
