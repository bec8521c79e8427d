/*
 * Unit tests for the sensor app's helper pieces, run against the shipped xml files copied to the
 * test output folder. They cover the ini reader, the three protocol xml loaders, number and hotkey
 * checks in Common, language lookup and control translation, the script runners and the grid
 * wrapper. The loaders and language tests share the static Common.strAppPath and Common.JavaExe,
 * so each class sets them first, and any test that points strAppPath elsewhere restores it.
 * Private grid members are reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ConfigHelper;
using DllJavaMethod;
using LanguageConversion;
using Xunit;

namespace ModuleSensor.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ReadsTheKeyOfItsSectionAndFallsBackToTheDefault()
        {
            string file = Path.GetTempFileName();
            // The Other section's Baud, the ';' line and the padded lower-case key check that
            // lookup stays in its own section, skips comments, trims and ignores key case.
            File.WriteAllText(file, "[Other]\r\nBaud=1\r\n[SystemSetup]\r\n; Baud=2\r\n baud = 115200 \r\n");
            ReadWriteInI.Init(file);
            Assert.Equal("115200", ReadWriteInI.ReadString("SystemSetup", "Baud", "9600"));
            Assert.Equal("0", ReadWriteInI.ReadString("SystemSetup", "LanguageType", "0"));
            // A file that does not exist must not throw; every read then falls back to the
            // caller's default.
            ReadWriteInI.Init(file + ".missing");
            Assert.Equal("9600", ReadWriteInI.ReadString("SystemSetup", "Baud", "9600"));
            File.Delete(file);
        }
    }

    /// <summary>
    /// The loaders read the shipped xml files through Common, as FrmMain_Load has them read.
    /// </summary>
    public class XmlLoaderTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so the null check keeps one shared JavaMethod that
        /// column functions are registered into across tests.
        /// </summary>
        public XmlLoaderTests()
        {
            Common.strAppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            if (Common.JavaExe == null) Common.JavaExe = new JavaMethod();
        }

        /// <summary>
        /// The expected values mirror the shipped ASCII.XML, so editing that file means updating
        /// these asserts.
        /// </summary>
        [Fact]
        public void AsciiXmlGivesSeparatorsColumnsAndCommandBytes()
        {
            AsciiXML x = new AsciiXML();
            Assert.Equal("", x.strErr);
            Assert.Equal(new byte[] { 13, 10 }, x.endsymbolArr);
            Assert.Equal(":,", x.namesplit + x.datasplit);
            Assert.Equal(new[] { "温度", "湿度", "气压", "光照" }, x.columnArr.Select(c => c.name));
            Assert.Equal("{return (x/10).toFixed(1);}", x.columnArr[0].rfun);
            // Hotkeys come back as key codes, the same mapping that HotkeyNamesMapToKeyCodes pins
            // down.
            Assert.Equal(new[] { 112, 113, 114, 115, 80, 116 }, x.commandArr.Select(c => c.hotkey));
            Assert.Equal("AT+PRATE=?\r\n", Encoding.ASCII.GetString(x.commandArr[0].data));
            // Single() also asserts that command 4 has exactly one follow-up command.
            wothercmd follow = x.commandArr[4].wothercmdArr.Single();
            Assert.Equal("AT+PRATE=5\r\n", Encoding.ASCII.GetString(follow.data));
            Assert.Equal(1000, follow.delay);
            Assert.Equal(1, x.commandArr[5].autosearch);
            Assert.Equal(new System.Drawing.Size(900, 620), x.mainformsize);
        }

        [Fact]
        public void ModbusXmlGivesCommandsAndRegistersInAddressOrder()
        {
            ModbusXML x = new ModbusXML();
            Assert.Equal("", x.strErr);
            // Commands keep file order, while readRegArr is expected sorted by address from 0 to
            // 6.
            Assert.Equal(new[] { 0x10, 0x05, 0x06, 0x11 }, x.commandArr.Select(c => c.addr));
            Assert.Equal(1.0, x.commandArr[0].defvalue);
            Assert.Equal("下拉框", x.commandArr[2].wcontrol);
            Assert.Equal(new[] { 0x05, 0x06 }, x.commandArr[3].wothercmdArr.Select(c => c.addr));
            Assert.Equal(Enumerable.Range(0, 7), x.readRegArr.Select(r => r.addr));
            Assert.All(x.readRegArr, r => Assert.Equal(1, r.show));
        }

        [Fact]
        public void HighSpeedXmlRegistersColumnFunctionsAndKeepsEscapedText()
        {
            HighSpeedXML x = new HighSpeedXML();
            Assert.Equal("", x.strErr);
            Assert.Equal(new byte[] { 2, 2, 2, 2, 4 }, x.columnArr.Select(c => c.size));
            Assert.Contains("if(v>32767)", x.columnArr[0].rfun);
            // -1 is the same value addFunc returns for an empty body, so this column has no
            // function registered.
            Assert.Equal(-1, x.columnArr[4].rfuncId);
            string value;
            // The function is run by the id it got at load time, through the shared JavaExe, with
            // its fields given as space-separated text.
            Assert.True(Common.JavaExe.bCallFunc("255 6", x.columnArr[0].rfuncId, out value));
            Assert.Equal("-0.250", value);
            // Take(3) limits the check to the first three commands, since the fourth carries
            // follow-ups.
            Assert.All(x.commandArr.Take(3), c => Assert.Equal(0xff, c.addr));
            Assert.Equal(-1, x.speed);
        }

        [Fact]
        public void CommentsInTheXmlFilesAreSkipped()
        {
            // Kept so the finally block can restore the shared path for the other tests.
            string shipped = Common.strAppPath;
            string dir = Path.Combine(Path.GetTempPath(), "ModuleSensorXml");
            Directory.CreateDirectory(Path.Combine(dir, "xml"));
            foreach (string name in new[] { "ASCII.XML", "Modbus.XML", "HighSpeed.XML" })
            {
                string text = File.ReadAllText(Path.Combine(shipped, "xml", name));
                foreach (string tag in new[] { "<regstore>", "<modular>", "<FixedInstruction>", "<command>", "<wothercmd>", "<showreg>" })
                {
                    // A comment is inserted only where a tag is directly followed by "\n", so the
                    // loaders meet comment nodes in each of these lists.
                    text = text.Replace(tag + "\n", tag + "\n<!-- 注释 -->\n");
                }
                File.WriteAllText(Path.Combine(dir, "xml", name), text);
            }
            try
            {
                Common.strAppPath = dir;
                AsciiXML ascii = new AsciiXML();
                ModbusXML modbus = new ModbusXML();
                HighSpeedXML highSpeed = new HighSpeedXML();
                Assert.Equal("", ascii.strErr + modbus.strErr + highSpeed.strErr);
                // The counts match the uncommented files, so any comment node turned into an item
                // or an error would change a number here.
                Assert.Equal(new[] { 4, 6, 1, 900, 4, 7, 2, 5, 4, 1 }, new[] { ascii.columnArr.Count, ascii.commandArr.Count, ascii.commandArr[4].wothercmdArr.Count, ascii.mainformsize.Width,
                    modbus.commandArr.Count, modbus.readRegArr.Count, modbus.commandArr[3].wothercmdArr.Count,
                    highSpeed.columnArr.Count, highSpeed.commandArr.Count, highSpeed.commandArr[3].wothercmdArr.Count });
            }
            finally
            {
                // Restoring before deleting matters because strAppPath is static and read by every
                // other loader test.
                Common.strAppPath = shipped;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NumberCheckMatchesNumbersOfEachType()
        {
            // Type 1 accepts signed decimals and exponents, type 2 trims spaces but rejects
            // fractions, and type 3 rejects the minus sign.
            Assert.Equal(new[] { true, true, false, true, false, true, false },
                new[] { Common.bolFitData("-12.5", 1), Common.bolFitData("1e3", 1), Common.bolFitData("abc", 1),
                        Common.bolFitData(" -3 ", 2), Common.bolFitData("1.5", 2), Common.bolFitData("7", 3), Common.bolFitData("-7", 3) });
        }

        [Fact]
        public void HotkeyNamesMapToKeyCodes()
        {
            // Names map to Keys codes regardless of case, the Chinese name for up included, and an
            // unknown name yields 0.
            Assert.Equal(new[] { 112, 123, 27, 13, 38, 65, 0 }, new[] { "F1", "f12", "ESC", "Enter", "上", "a", "XYZ" }.Select(Common.getHotKeyValue));
        }
    }

    public class LanguageTests
    {
        /// <summary>
        /// Sets the shared path before building, because the language file path is built from it.
        /// </summary>
        static LConversion English(byte type)
        {
            Common.strAppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            return new LConversion(Common.TempXmlFile(Common.strAppPath + "\\xml\\language.xml"), type);
        }

        [Fact]
        public void LooksUpByGroupAndTextAndKeepsWhatItLacks()
        {
            // Type 1 translates; type 0 returns every text unchanged.
            LConversion lc = English(1);
            Assert.Equal("Port opened", lc.getResult("串口打开成功"));
            // Surrounding spaces are trimmed and a group argument limits the search, so the
            // unknown group "other" returns the input.
            Assert.Equal("Port opened", lc.getResult(" 串口打开成功 ", "MESSAGE"));
            Assert.Equal("没有的", lc.getResult("没有的"));
            Assert.Equal("串口打开成功", lc.getResult("串口打开成功", "other"));
            Assert.Equal("串口打开成功", English(0).getResult("串口打开成功"));
        }

        [Fact]
        public void SpecialCharactersAndCommentsInTheFile()
        {
            Common.strAppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string file = Path.GetTempFileName();
            // Items hold "source|translation" with raw <, & and > that are not well-formed XML, so
            // reading depends on Common.TempXmlFile preparing the file.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<language>\n<!-- 注释 -->\n<message>\n<!-- 注释 -->\n"
                + "<item>a<b|A&B</item>\n<item>温度>0|T>0</item>\n</message>\n</language>\n");
            LConversion lc = new LConversion(Common.TempXmlFile(file), 1);
            // Deleting the source before any lookup shows the lookups do not read this file again.
            File.Delete(file);
            Assert.Equal("A&B|T>0", lc.getResult("a<b") + "|" + lc.getResult("温度>0"));
        }

        [Fact]
        public void TranslatesListColumnsAndStatusItems()
        {
            Form form = new Form { Text = "系统提示" };
            ListView list = new ListView();
            list.Columns.Add("时间");
            StatusStrip status = new StatusStrip();
            status.Items.Add("就绪......");
            form.Controls.Add(list);
            form.Controls.Add(status);
            // One pass must reach the form caption, ListView column headers and StatusStrip items,
            // which are not plain child controls.
            English(1).EnumControlConvertLanguage(form);
            Assert.Equal("Message|Time|Ready......", form.Text + "|" + list.Columns[0].Text + "|" + status.Items[0].Text);
        }
    }

    public class ScriptTests
    {
        [Fact]
        public void JavaMethodRunsBodiesByTextAndById()
        {
            JavaMethod js = new JavaMethod();
            string r;
            // A text body runs with the input as x and yields its return value as a string.
            Assert.True(js.bCallFunc("25", "{return x*10;}", out r));
            Assert.Equal("250", r);
            // A throwing body still reports success and hands back the input unchanged.
            Assert.True(js.bCallFunc("25", "{throw 1;}", out r));
            Assert.Equal("25", r);
            int id = js.addFunc("{return (x/10).toFixed(1);}");
            Assert.True(js.bCallFunc("253", id, out r));
            Assert.Equal("25.3", r);
            // An id that was never registered returns false.
            Assert.False(js.bCallFunc("253", id + 1, out r));
            Assert.Equal(-1, js.addFunc(""));
        }

        [Fact]
        public void CCallFuncCompilesCSharpBodiesAndReportsErrors()
        {
            CCallFunc cs = new CCallFunc();
            // Ids start at 0, and initFunc has to run after all addFunc calls and before any call
            // by id.
            Assert.Equal(0, cs.addFunc("{return (int.Parse(x)*2).ToString();}"));
            cs.initFunc();
            string r;
            Assert.True(cs.bCallFunc("21", 0, out r));
            Assert.Equal("42", r);
            CCallFunc bad = new CCallFunc();
            bad.addFunc("{return x +;}");
            bad.initFunc();
            // A body that fails to compile makes the call return false with a non-empty message in
            // r.
            Assert.False(bad.bCallFunc("21", 0, out r));
            Assert.NotEqual("", r);
        }
    }

    public class DataViewTests
    {
        [Fact]
        public void MergedHeadersCheckColumnAndCellEvents()
        {
            // The third AddColumns argument names a merged header group; the first column is a
            // checkbox column.
            uDataGridView.DataView view = new uDataGridView.DataView();
            view.AddColumns("选择", DataGridViewContentAlignment.MiddleCenter, "", 25, 1);
            view.AddColumns("寄存器");
            view.AddColumns("原始值", DataGridViewContentAlignment.MiddleCenter, "【00】设备");
            view.AddColumns("转换后值", DataGridViewContentAlignment.MiddleCenter, "【00】设备");
            view.AddColumns("原始值", DataGridViewContentAlignment.MiddleCenter, "【01】设备");
            view.AddRow();
            view.AddRow();
            view.setValue(1, 3, "25.3");
            Assert.Equal("25.3", view.CellValue(1, 3));
            // A row outside the grid reads as "" instead of throwing.
            Assert.Equal("", view.CellValue(5, 3));
            int before = view.Controls.Count;
            // Merging adds header controls over the grouped columns and blanks the real header
            // text of grouped columns.
            view.MergeHeader();
            Assert.Equal(before + 4 + 3, view.Controls.Count);
            // The inner grid and its click handler are private, so reflection is the only way to
            // drive a click without a window.
            DataGridView grid = (DataGridView)typeof(uDataGridView.DataView).GetField("dGView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            Assert.Equal("", grid.Columns[2].HeaderText);
            int clicked = -1;
            view.CellClick += (s, e) => clicked = e.ColumnIndex;
            MethodInfo click = typeof(uDataGridView.DataView).GetMethod("dGView_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // Clicking the check column flips its value and raises CellClick with that column's
            // index; a second click flips it back.
            click.Invoke(view, new object[] { grid, new DataGridViewCellEventArgs(0, 1) });
            Assert.Equal("True", view.CellValue(1, 0));
            Assert.Equal(0, clicked);
            click.Invoke(view, new object[] { grid, new DataGridViewCellEventArgs(0, 1) });
            Assert.Equal("False", view.CellValue(1, 0));
            view.RemoveCol(3);
            // Merging again after RemoveCol replaces the earlier header controls instead of adding
            // to them, so the count drops by one.
            view.MergeHeader();
            Assert.Equal(before + 3 + 3, view.Controls.Count);
            // ClearAll removes every control that merging added.
            view.ClearAll();
            Assert.Equal(before, view.Controls.Count);
        }
    }
}
