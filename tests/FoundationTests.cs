using System;
using System.IO;
using System.Linq;
using Fennemex.Common;
using Fennemex.DAL;
using Xunit;

namespace Workstation.Tests
{
    public class FoundationTests
    {
        [Fact]
        public void LoginChecksThePasswordAgainstTheSeededAccounts()
        {
            TestData.EnsureDatabase();
            Assert.True(user.Login("doctor", ClientKey.GetMD5("123456"), out string err));
            Assert.Equal("doctor", user.Loginer.username);
            Assert.False(user.Login("doctor", ClientKey.GetMD5("wrong"), out err));
            Assert.Equal("USER_USR_OR_PWD_WRONG", err);
        }

        [Fact]
        public void OperationLogWritesARow()
        {
            TestData.EnsureDatabase();
            CommonValues.IsSaveOperateLog = true;
            string title = "test-" + Guid.NewGuid().ToString("N");
            log.logParam(title, "p", "", 2.6, "doctor", "ok", "uri");
            var row = FennemexEntities.Instance.log.Single(l => l.title == title);
            Assert.Equal("耗时3秒", row.duration);
            Assert.Equal("doctor", row.userId);
        }

        [Fact]
        public void RecordingReadsBackWhatWasWritten()
        {
            string file = TestData.WriteRecording(TestData.NewFolder(), "P20240001", "张三", seconds: 2, leads: 12);
            byte[] bytes = File.ReadAllBytes(file);
            Assert.Equal("P20240001", TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_ID, bytes));
            Assert.Equal("张三", TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_NAME, bytes));
            Assert.Equal(1000, TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_SAMPLE, bytes));
            Assert.Equal("2026-03-04 05:06:07", TORTEFENParseUtils.GetDate(TORTEFENConfig.ECG_NO_BASE_TIME, bytes));
            Assert.Null(TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_PATIENT_RACE, bytes));

            byte[] wave = TORTEFENParseUtils.GetOpt(TORTEFENConfig.ECG_NO_WAVEFORM_DATA, bytes);
            var leads = TORTEFENParseUtils.GetWaveformData(wave, 12, 2000, 0, 0, 1000);
            Assert.Equal(12, leads.Count);
            Assert.Equal(2000, leads[11].Length);
            Assert.Equal(1000, leads[0][20].Val);
            Assert.Equal(1000, leads[11][820].Val);
            Assert.Equal(0, leads[5][500].Val);
        }

        [Fact]
        public void LiveFramesBecomeLeads()
        {
            int[] raw = new int[19 * 2];
            raw[0] = 0; raw[1 + 1] = 40000; raw[19 + 1 + 1] = -123;
            var leads = TORTEFENParseUtils.GetLeadWaveData(raw, new short[raw.Length], new[] { new Lead { Index = 1 } });
            Assert.Equal(new short[] { 32767, -123 }, leads[1].Select(p => p.Val).ToArray());
        }

        [Fact]
        public void LoggerWritesItsFile()
        {
            CommonValues.LogPath = TestData.NewFolder();
            Logger.CreateLog("written", "module");
            string file = Directory.GetFiles(CommonValues.LogPath).Single();
            Assert.Contains("written", File.ReadAllText(file));
        }
    }
}
