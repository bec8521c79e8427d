/*
 * Runs the program once as a child process, collects the key=value facts its jobs print, and
 * checks each group of them against expected window titles, serial-port menu states, parsed sensor
 * rows, Modbus grid contents, record file lines and high-speed frame columns. ProgramRun is the
 * shared class fixture: xUnit builds it once for ProgramJobsTests and hands the same instance to
 * every fact. So the child runs a single time and all facts only read its Seen table through the
 * indexer. Facts therefore do not depend on one another's order, only on which keys the run
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModuleSensor.Tests
{
    /// <summary>
    /// Starts the program once in a child process (JobHost) on the stand-in line and collects what each job showed.
    /// </summary>
    public class ProgramRun
    {
        public readonly Dictionary<string, string> Seen = new Dictionary<string, string>();
        public readonly string Output;

        /// <summary>
        /// Starts the test assembly itself under mono from the build directory and waits for it
        /// before any fact runs.
        /// </summary>
        public ProgramRun()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "ModuleSensor.Tests.exe") + "\"");
            start.WorkingDirectory = dir;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process child = Process.Start(start))
            {
                // Reading starts before the wait so the child cannot block on a full stdout pipe
                // while the parent waits for it to exit.
                System.Threading.Tasks.Task<string> read = child.StandardOutput.ReadToEndAsync();
                // After 300000 ms (five minutes) the child is killed; the output read so far is
                // still parsed, and any key never printed fails in the indexer.
                if (!child.WaitForExit(300000)) child.Kill();
                Output = read.Result;
            }
            // Only lines starting with '@' carry results; other output is ignored.
            foreach (string line in Output.Split('\n').Where(l => l.StartsWith("@")))
            {
                // Each '@' line must contain '='; with none, eq is -1, Substring throws, and the
                // fixture fails.
                int eq = line.IndexOf('=');
                // TrimEnd removes the '\r' left by splitting CRLF output on '\n' alone.
                Seen[line.Substring(1, eq - 1)] = line.Substring(eq + 1).TrimEnd('\r');
            }
        }

        /// <summary>
        /// Fails the calling fact when the key is missing, adding the first "*.error" entry the run
        /// reported so the failure shows why that job stopped.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string error = Seen.Where(p => p.Key.EndsWith(".error")).Select(p => p.Key + " " + p.Value).FirstOrDefault();
                Assert.True(Seen.ContainsKey(key), "not seen: " + key + " " + error);
                return Seen[key];
            }
        }
    }

    public class ProgramJobsTests : IClassFixture<ProgramRun>
    {
        readonly ProgramRun run;

        public ProgramJobsTests(ProgramRun run)
        {
            this.run = run;
        }

        [Fact]
        public void StartTitlesTheWindowFromAsciiXmlAndVersion()
        {
            // The expected title uses only Major.Minor.Build of the assembly version; Revision is
            // left out.
            Version v = typeof(FrmMain).Assembly.GetName().Version;
            Assert.Equal("传感器模块上位机(V" + v.Major + "." + v.Minor + "." + v.Build + ")", run["start.title"]);
        }

        [Fact]
        public void DetectionFindsPortBaudAndRate()
        {
            // The expected port follows the MODULESENSOR_PORT environment variable and falls back
            // to /dev/ttyUSB0.
            Assert.Equal(Environment.GetEnvironmentVariable("MODULESENSOR_PORT") ?? "/dev/ttyUSB0", run["detect.port"]);
            Assert.Equal("9600", run["detect.baud"]);
            Assert.Equal("5", run["detect.rate"]);
            Assert.Equal("0,请初始化传感器并设置回传速率！", run["detect.zero"]);
        }

        [Fact]
        public void SerialPortMenuOpensClosesAndReopens()
        {
            string port = run["detect.port"];
            Assert.Equal(port, run["port.open"]);
            Assert.Equal(port, run["port.checked"]);
            // The port menu items are comma-joined; the detected port must be among them, and
            // Close must be the last item.
            Assert.Contains(port, run["port.items"].Split(','));
            Assert.EndsWith(",Close", run["port.items"]);
            Assert.EndsWith("串口打开成功", run["port.status"]);
            Assert.Equal("", run["close.open"]);
            Assert.Equal("True", run["sport.open"]);
            Assert.Matches(@"^\+PRATE=\d+$", run["sport.read"]);
            Assert.Equal(port, run["reopen.open"]);
            Assert.EndsWith("串口打开成功", run["reopen.status"]);
            // The job then picks a second port item whose name is the detected port plus "1".
            Assert.Equal(port + "1", run["pick.open"]);
        }

        [Fact]
        public void BaudMenuSetsThePortAndTheCheckMark()
        {
            Assert.Equal("115200,115200,True,False", run["baud.set"]);
        }

        [Fact]
        public void AsciiViewSplitsEachLineAndConvertsItsOwnField()
        {
            Assert.Equal("序号,时间,原始数据,温度,湿度,气压,光照", run["ascii.columns"]);
            Assert.Equal("True", run["ascii.newest"]);
            // The tile value must have exactly one decimal place, e.g. "25.3".
            Assert.Matches(@"^\d+\.\d$", run["ascii.tile"]);
            string[] rows = run["ascii.rows"].Split(';');
            Assert.True(rows.Length >= 30, run["ascii.rows"]);
            foreach (string row in rows)
            {
                Match m = Regex.Match(row, @"^T:(\d+),H:[\d.]+,P:[\d.]+,L:\d+\|(.*)$");
                Assert.True(m.Success, row);
                // The converted field is T divided by 10 with one decimal place: "T:253" must show
                // "25.3".
                Assert.Equal((int.Parse(m.Groups[1].Value) / 10.0).ToString("0.0", CultureInfo.InvariantCulture), m.Groups[2].Value);
            }
        }

        [Fact]
        public void AsciiPresetsHotkeysFollowUpsAndAutosearchReachTheModule()
        {
            Assert.Equal("+PRATE=5", run["preset.reply"]);
            Assert.EndsWith("查询速率：AT+PRATE=?", run["preset.status"]);
            Assert.Equal("+PRATE=10", run["hotkey.reply"]);
            Assert.Equal("+PRATE=5", run["followup.reply"]);
            Assert.Equal("True", run["autosearch.dialog"]);
            Assert.Equal("+PRATE=5", run["autosearch.reply"]);
        }

        [Fact]
        public void TypedCommandsSendTextOrHexAndRejectBadInput()
        {
            Assert.Equal("41 54 2B 50 52 41 54 45 3D 3F", run["typed.hex"]);
            Assert.Equal("+PRATE=5", run["typed.reply"]);
            Assert.Equal("True,False", run["typed.keys"]);
            Assert.Equal("AT", run["typed.text"]);
            Assert.Equal("指令格式错误！|请输入指令！", run["typed.messages"]);
            Assert.Equal("zz,指令格式错误！", run["hs.badhex"]);
        }

        [Fact]
        public void RecordingWritesHeaderAndRowsThenOffersToOpenIt()
        {
            Assert.Equal("保存数据", run["record.caption"]);
            Assert.Equal("打开记录文件？", run["record.messages"]);
            Assert.StartsWith("ASCII_", run["record.file"]);
            string[] lines = run["record.lines"].Split(';');
            // Record files are tab-separated with a trailing tab; lines are joined with ';' in the
            // output.
            Assert.Equal("时间\t原始数据\t温度\t湿度\t气压\t光照\t", lines[0]);
            // The time cell begins with a space and carries milliseconds.
            Assert.Matches(@"^ \d\d:\d\d:\d\d\.\d{3}\tT:\d+,H:[\d.]+,P:[\d.]+,L:\d+\t\d+\.\d\t", lines[1]);
            Assert.StartsWith("MODBUS_", run["recordmodbus.file"]);
            lines = run["recordmodbus.lines"].Split(';');
            Assert.StartsWith("设备\t时间\t原始数据\t设备地址(原始值)\t设备地址\t温度(原始值)\t温度\t", lines[0]);
            Assert.Matches(@"^ 00\t \d\d:\d\d:\d\d\.\d{3}\t00 03 0e 00 00 .*\t00 00 \t0\t", lines[1]);
            Assert.StartsWith("HighSpeed_", run["recordhs.file"]);
            lines = run["recordhs.lines"].Split(';');
            Assert.Equal("时间\t原始数据\tX轴\tY轴\tZ轴\t温度\t计数\t", lines[0]);
            Assert.Matches(@"^ \d\d:\d\d:\d\d\.\d{3}\t00 03 0c( [0-9a-f]{2}){14}\t-?\d\.\d{3}\t", lines[1]);
            Assert.Equal("True", run["close.record"]);
        }

        [Fact]
        public void ClearDataEmptiesTheList()
        {
            Assert.NotEqual("0", run["clear.before"]);
            Assert.Equal("0", run["clear.after"]);
        }

        [Fact]
        public void ModbusScanListsModulesAndTicksAddThemToTheGrid()
        {
            // Lists the scanned module addresses 00, 01 and 02; the grid's leading count rises
            // from 7 to 10 to 13 as a second and then a third module is added.
            Assert.Equal("00+,01,02", run["scan.devices"]);
            Assert.Equal("7:【00】设备", run["scan.grid"]);
            Assert.Equal("10:【00】设备,【01】设备", run["tick.grid"]);
            Assert.Equal("13:【00】设备,【01】设备,【02】设备", run["all.grid"]);
        }

        [Fact]
        public void ModbusGridShowsRawConvertedAndStatusPerModule()
        {
            Assert.Equal("停止读取", run["loop.running"]);
            Assert.Equal("成功", run["loop.status"]);
            Assert.Equal("循环读取", run["loop.stopped"]);
            string[] names = { "设备地址", "温度", "湿度", "气压", "光照", "温度补偿", "工作模式" };
            string[] rows = run["grid.single"].Split(';');
            Assert.Equal(names.Length, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                // Cells are index, register address in two-digit hex, name, raw hex bytes,
                // converted value and status.
                string[] c = rows[i].Split('|');
                Assert.Equal(new[] { (i + 1).ToString(), i.ToString("x2"), names[i] }, c.Take(3));
                int raw = Convert.ToInt32(c[3].Replace(" ", ""), 16);
                // Registers 1–3 and 5 are divided by ten: raw "00 fd" (253) must show "25.3"; the
                // others show the raw integer.
                bool tenth = i >= 1 && i <= 3 || i == 5;
                Assert.Equal(tenth ? (raw / 10.0).ToString("0.0", CultureInfo.InvariantCulture) : raw.ToString(), c[4]);
                Assert.Equal("成功", c[5]);
            }
            // With three modules, columns 4, 7 and 10 of the first row hold each module's
            // converted address, so each module adds three columns.
            Assert.Equal(new[] { "0", "1", "2" }, new[] { 4, 7, 10 }.Select(k => run["grid.three"].Split(';')[0].Split('|')[k]));
            Assert.Equal("全选,FalseFalseFalseFalseFalseFalseFalse", run["select.inverted"]);
            Assert.Equal("0+3,4+3", run["runs"]);
            Assert.Equal("True,单位：℃，原始值/10", run["grid.tip"]);
        }

        [Fact]
        public void ModbusCellClickFillsTheBoxAndWritesHexOrDecimal()
        {
            Assert.Equal("01,05,00 00 ,True", run["write.box"]);
            Assert.Equal("1.5", run["write.hex"]);
            Assert.Equal("15,00 0f", run["write.untick"]);
            Assert.Equal("2.0", run["write.dec"]);
            Assert.Equal("True", run["write.empty"]);
        }

        [Fact]
        public void ModbusPresetWritesValueAndFollowUpsToEveryModule()
        {
            Assert.Equal("0.0,0.0,0.0", run["preset.modbus"]);
        }

        [Fact]
        public void ParameterDialogReadsAndWritesTheModule()
        {
            Assert.Equal("Utextbox,Utextbox,UCombox,Utextbox", run["dialog.rows"]);
            Assert.Equal("Modbus,成功", run["dialog.option"]);
            Assert.Equal("1.5,成功", run["dialog.number"]);
            Assert.Equal("98304.1", run["dialog.wide"]);
            Assert.Equal("True,请输入数值！", run["dialog.nan"]);
        }

        [Fact]
        public void ToolboxHidesAndShowsTheDeviceListInModbusModeOnly()
        {
            Assert.Equal("True,True", run["toolbox.modbus"]);
            Assert.Equal("False,True", run["toolbox.hidden"]);
            Assert.Equal("True", run["toolbox.shown"]);
            Assert.Equal("False", run["toolbox.highspeed"]);
        }

        [Fact]
        public void HighSpeedFindsTheModuleAndSplitsFramesIntoColumns()
        {
            Assert.Equal("0,2000", run["hs.found"]);
            string[] c = run["hs.row"].Split('|');
            // c[0] is the raw frame as hex bytes: 00 03 0c, then twelve data bytes and two more
            // bytes.
            byte[] b = c[0].Split(' ').Select(x => Convert.ToByte(x, 16)).ToArray();
            Assert.Equal(new byte[] { 0x00, 0x03, 0x0c }, b.Take(3));
            for (int i = 0; i < 3; i++)
            {
                // Each axis is a signed big-endian 16-bit value over 1000: bytes fc 18 give -1000
                // and must show "-1.000".
                Assert.Equal(((short)(b[3 + i * 2] << 8 | b[4 + i * 2]) / 1000.0).ToString("0.000", CultureInfo.InvariantCulture), c[1 + i]);
            }
            // Temperature is unsigned big-endian over ten, e.g. 01 0f (271) gives "27.1".
            Assert.Equal(((b[9] << 8 | b[10]) / 10.0).ToString("0.0", CultureInfo.InvariantCulture), c[4]);
            // The count column shows bytes 11–14 unchanged as lowercase hex.
            Assert.Equal(string.Join(" ", b.Skip(11).Take(4).Select(x => x.ToString("x2"))), c[5]);
            Assert.Matches(@"^-?\d\.\d{3}$", run["hs.tile"]);
            Assert.Equal("True,X轴加速度，单位g", run["hs.tip"]);
            Assert.Equal("00,ff", run["hs.box"]);
            Assert.Equal("00 03 00;00 06 00 ff 00 00 b8 2b", run["hs.short"]);
            Assert.Equal("2,True", run["hs.search"]);
            int custom = int.Parse(run["hs.custom"]);
            // The expected count only has to fall between 5 and 15, not match one exact value.
            Assert.InRange(custom, 5, 15);
        }

        [Fact]
        public void HighSpeedPresetsWriteTheStreamRate()
        {
            Assert.Equal("0", run["hs.stop"]);
            // The expected value only has to fall between 50 and 120.
            Assert.InRange(int.Parse(run["hs.fast"]), 50, 120);
        }

        [Fact]
        public void LanguageTypeOneTranslatesTheMenus()
        {
            Assert.Equal("Port,Baud,Mode,Record Data,Clear Data,Auto Detect", run["language.menu"]);
        }
    }
}
