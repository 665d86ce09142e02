/*
 * Drives DataHandler.ProcessMessage with a message made of the recording path, the output JSON
 * path and a conversion code joined by '|'. It checks the answer string and the files written for
 * one code, for all codes at once, and for a message that does not fit that shape. Each test
 * writes its own recording into a fresh folder, so the outputs never mix.
 */
using System.IO;
using Ecg.AdvFeatureCall;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Workstation.Tests
{
    public class AnalysisServiceTests
    {
        // Each conversion of the 001 service, with a field its report reads and the value that follows
        // from a recording with an R peak every 800 ms for 10 s at 1000 Hz.
        [Theory]
        [InlineData(1, "hr", 75)]
        [InlineData(2, "vcgLen", 10000)]
        [InlineData(3, "rNumber", 13)]
        [InlineData(4, "PIHCount", 81)]
        [InlineData(5, "RR", 800)]
        [InlineData(6, "ARR", 800)]
        public void ProcessMessageWritesTheAnalysisJson(int code, string field, int expected)
        {
            // The answer "1" marks success. The field values follow from the recording: 60000 /
            // 800 ms gives 75 beats a minute, and 10 s at 1000 Hz gives 10000 samples.
            string ecg = TestData.WriteRecording(TestData.NewFolder(), "P" + code, "x");
            string json = Path.ChangeExtension(ecg, ".json");
            Assert.Equal("1", DataHandler.ProcessMessage(ecg + "|" + json + "|" + code));
            Assert.Equal(expected, (int)JObject.Parse(File.ReadAllText(json))[field]);
        }

        [Fact]
        public void ProcessMessageRunsAllSixForMinusOne()
        {
            string ecg = TestData.WriteRecording(TestData.NewFolder(), "P7", "x");
            string dir = Path.Combine(Path.GetDirectoryName(ecg), "out");
            // With code -1 all six conversions run, and the whole answer string is compared. The
            // .hrv output lands in the folder of the JSON path, named after the recording.
            Assert.Equal("###***111111", DataHandler.ProcessMessage(ecg + "|" + Path.Combine(dir, "r.json") + "|-1"));
            Assert.True(File.Exists(Path.Combine(dir, "P7.hrv")));
        }

        [Fact]
        public void ProcessMessageAnswersZeroToAMalformedMessage()
        {
            // Commas instead of '|' make the message malformed.
            Assert.Equal("0", DataHandler.ProcessMessage("a.tortefen,a.json,1"));
        }
    }
}
