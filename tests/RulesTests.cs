using System.IO;
using TagState_v1;
using Xunit;
using static TagState_v1.clsUOM;

namespace Tests
{
    /// the rules the jobs rest on: the sensor protocol's words, config sync, signal to distance, target parsing, the INI file
    public class RulesTests
    {
        [Fact]
        public void LineSplit_QuotedTextIsOneWord()
        {
            Assert.Equal(new[] { "getCal", "calTable", "2", "descr", "TBC White", "points", "0 -60 20 4 -50 40" },
                util.lineSplit("getCal calTable 2  descr \"TBC White\" points \"0 -60 20 4 -50 40\""));
        }

        [Fact]
        public void Config_ReadValuesAreSynched_AChangedOneBuildsTheSetCommand()
        {
            clsConfig C = new clsConfig();
            Assert.Equal(0, C.listToConfig(util.lineSplit("getConfig serial 101 gain 100 uom mm calTableAvail \"1 3\"")));
            Assert.Equal(101, C.serial.Val);
            Assert.Equal("1 3", C.calTableAvail.Val);
            Assert.False(C.configWrPending());
            C.gain.ValW = 55;
            C.setTemp.ValW = 40;        // never read from the sensor: not sent
            Assert.True(C.configWrPending());
            Assert.Equal(new[] { "setConfig gain 55" }, C.strBldSetCmd());
            Assert.Equal(2, C.listToConfig(util.lineSplit("getConfig gain")));     // key without value
        }

        [Fact]
        public void SigToDist_InterpolatesInsideTheTable_NothingOutsideIt()
        {
            clsDMS dms = new clsDMS();
            clsCalTable cal = new clsCalTable();
            cal.AddPnt(0, E_UOM.mm, -60, 20);
            cal.AddPnt(4, E_UOM.mm, -50, 40);
            clsT t = new clsT { signal = -45.5 };
            Assert.False(dms.sigToDist(ref t, cal));        // two points are not a table
            cal.AddPnt(8, E_UOM.mm, -41, 60);
            Assert.True(dms.sigToDist(ref t, cal));
            Assert.Equal(6.0, t.distnC.ToDbl(E_UOM.mm), 6);
            clsT far = new clsT { signal = -30 };
            dms.sigToDist(ref far, cal);
            Assert.Equal(0, far.distnC.Scalar);
        }

        [Fact]
        public void TargetPacket_AngleFromGravity_MalformedPacketRejected()
        {
            clsConfig C = new clsConfig();
            C.listToConfig(util.lineSplit("getConfig snrMax 255"));
            clsT t = new clsT();
            Assert.Equal(0, t.listToT(util.lineSplit("T signal -45 snr 51 gX 0 gY 1 gZ 0"), E_UOM.mm, C));
            Assert.Equal(180, t.angleX, 6);
            Assert.Equal(20, t.snr100, 6);
            Assert.Equal(2, t.listToT(util.lineSplit("T signal"), E_UOM.mm, C));
        }

        [Fact]
        public void Ini_ABrokenFileIsRewrittenFromTheValuesInUse()
        {
            Directory.CreateDirectory(FormHost.Dir);
            File.WriteAllText(INI.INIfileName, "{ not json");
            INI.Vals = new INI.clsINIvals();
            INI.Vals.wDMS.row1Serial = 7;
            INI.getINI();
            Assert.Equal(7, INI.Vals.wDMS.row1Serial);
            Assert.Contains("\"row1Serial\": 7", File.ReadAllText(INI.INIfileName));
            File.Delete(INI.INIfileName);
            INI.Vals = new INI.clsINIvals();
        }
    }
}
