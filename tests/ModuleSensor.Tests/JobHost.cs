/*
 * Drives the real program from inside its own process. Main runs the program's non-public
 * Program.Main on a background STA thread, waits for FrmMain and starts a thread that answers
 * message boxes. It then runs the job methods in a fixed order, printing '@key=value' lines
 * through Out. The jobs share the program's live state, so each depends on what earlier ones left
 * open, selected or recording, and an exception ends only the job that threw it, printed as
 * '<method>.error'. Controls are touched through Ui, which marshals to the main window's thread,
 * and private members are reached by reflection through F and M.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ModuleSensor.Tests
{
    /// <summary>
    /// Runs the program in a child process (ProgramJobsTests starts it), so that Application.StartupPath is
    /// the test output folder with Config.ini and xml/. Program.Main starts it as a user does; then each job of
    /// shared/JOBS.md is worked through the menus, buttons and keys the user has, and what the program shows is
    /// written to standard output as "job.key=value" lines for the tests to check.
    /// </summary>
    public static class JobHost
    {
        /// <summary>
        /// Set once Main finds the main window; Ui, Key and most helpers dereference it, so none of
        /// them can run before that.
        /// </summary>
        static FrmMain main;
        /// <summary>
        /// Texts of answered message boxes, added by the watcher thread and emptied by
        /// TakeMessages; both sides lock the list.
        /// </summary>
        static readonly List<string> messages = new List<string>();
        /// <summary>
        /// Button text the watcher prefers; it is never reassigned, so Yes/No boxes are answered No
        /// and other boxes fall back to their first button.
        /// </summary>
        static string answer = "No";

        public static int Main(string[] args)
        {
            Type program = typeof(FrmMain).Assembly.GetType("ModuleSensor.Program");
            // Program.Main is non-public, so it is found by reflection; Windows Forms needs its
            // thread to be STA, and as a background thread it does not keep the process alive.
            Thread ui = new Thread(() => program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // The assignment inside the lambda sets main as a side effect; the window has up to 20
            // s to appear in OpenForms.
            if (!Wait(() => (main = Application.OpenForms.OfType<FrmMain>().FirstOrDefault()) != null, 20000))
            {
                Out("start.error", "no main window");
                return 1;
            }
            Thread watcher = new Thread(AnswerMessageBoxes);
            watcher.IsBackground = true;
            watcher.Start();
            // Order matters: later jobs assume the port, rate, mode and device list left by
            // earlier ones, e.g. ModbusWrite expects the Modbus mode that Modbus switched to, and
            // Close must come last since it closes the window.
            foreach (Action job in new Action[] { Start, Ascii, AsciiCommands, Typed, Record, Clear, Baud, SerialPort,
                                                  Modbus, ModbusWrite, ModbusPreset, ParmsDialog, Toolbox, HighSpeed, Language, Close })
            {
                try
                {
                    job();
                }
                catch (Exception e)
                {
                    // job.Method.Name gives keys such as 'Modbus.error', so one failed job still
                    // leaves the others' output.
                    Out(job.Method.Name + ".error", e.GetType().Name + " " + e.Message);
                }
            }
            Out("done", "1");
            // Flushes first, then ends the process with Environment.Exit rather than waiting for
            // the program's threads to finish.
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        static void Start()
        {
            // Waits for a port to be open and the window visible; after 30 s it carries on and
            // prints whatever state there is.
            Wait(() => Common.CurOpenSerialPort != "" && Ui(() => main.Visible), 30000);
            Out("start.title", Ui(() => main.Text));
            Out("detect.port", Common.curPortName);
            Out("detect.baud", Common.curBaud);
            Out("detect.rate", Common.curRate);
            Out("port.open", Common.CurOpenSerialPort);
            Out("port.status", Ui(() => Status()));
            Out("port.items", Ui(() => string.Join(",", PortMenu().DropDownItems.Cast<ToolStripItem>().Select(i => i.Name))));
            Out("port.checked", Ui(() => string.Join(",", PortMenu().DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Name))));
        }

        /// <summary>
        /// 5: rows and tiles; at 100 lines a second several lines arrive between two refreshes
        /// </summary>
        static void Ascii()
        {
            ListView list = F<ListView>(F(main, "asciiCtrl"), "listViewData");
            // At least three streamed rows must arrive first; Wait gives up after its default 10 s
            // and the checks run regardless.
            Wait(() => Ui(() => list.Items.Count) >= 3);
            Out("ascii.columns", Ui(() => string.Join(",", list.Columns.Cast<ColumnHeader>().Select(c => c.Text))));
            // True when the top row's first column equals the row count, which holds when new rows
            // are inserted at index 0 and numbered upward.
            Out("ascii.newest", Ui(() => list.Items[0].Text == list.Items.Count.ToString()));
            Out("ascii.tile", Ui(() => Tile(F(main, "asciiCtrl"), 0)));
            // Sent through the program's download queue rather than the UI; 1.5 s at the high
            // rate, then 300 ms after restoring it before the top 60 rows are read.
            Send("AT+PRATE=100");
            Thread.Sleep(1500);
            Send("AT+PRATE=5");
            Thread.Sleep(300);
            Out("ascii.rows", Ui(() => string.Join(";", list.Items.Cast<ListViewItem>().Take(60).Select(i => i.SubItems[2].Text + "|" + i.SubItems[3].Text))));
        }

        /// <summary>
        /// 6: preset buttons, hotkeys, follow-ups and the autosearch command
        /// </summary>
        static void AsciiCommands()
        {
            ListView list = F<ListView>(F(main, "asciiCtrl"), "listViewData");
            // Rows are counted before each action, so WaitRow searches only rows added after it.
            int n = Ui(() => list.Items.Count);
            ClickCommand(Common.asciiXML.commandArr, "查询速率");
            Out("preset.reply", WaitRow(list, n, "+PRATE="));
            Out("preset.status", Ui(() => Status()));
            Key(Keys.F3);
            n = Ui(() => list.Items.Count);
            Key(Keys.F1);
            Out("hotkey.reply", WaitRow(list, n, "+PRATE="));
            n = Ui(() => list.Items.Count);
            ClickCommand(Common.asciiXML.commandArr, "暂停1秒");
            Key(Keys.F1);
            Out("followup.reply", WaitRow(list, n, "+PRATE="));
            Key(Keys.F3);
            ClickCommand(Common.asciiXML.commandArr, "复位模块");
            // The reset is expected to raise FrmAutoCheck; whether it appeared within 5 s is
            // printed, then up to 30 s for it to close and 5 s for a port to be open again before
            // F1 is tried.
            bool dialog = Wait(() => Ui(() => Application.OpenForms.OfType<FrmAutoCheck>().Any()), 5000);
            Wait(() => !Ui(() => Application.OpenForms.OfType<FrmAutoCheck>().Any()), 30000);
            Wait(() => Common.CurOpenSerialPort != "", 5000);
            n = Ui(() => list.Items.Count);
            Key(Keys.F1);
            Out("autosearch.dialog", dialog);
            Out("autosearch.reply", WaitRow(list, n, "+PRATE="));
        }

        /// <summary>
        /// 7: the manual command tab
        /// </summary>
        static void Typed()
        {
            object ascii = F(main, "asciiCtrl");
            ListView list = F<ListView>(ascii, "listViewData");
            TextBox txt = F<TextBox>(ascii, "txtSend");
            CheckBox hex = F<CheckBox>(ascii, "chkSendHex");
            Ui(() => txt.Text = "AT+PRATE=?");
            // Hex is ticked after the text is typed, so typed.hex shows what the box holds once
            // the tick has been handled.
            Ui(() => hex.Checked = true);
            Out("typed.hex", Ui(() => txt.Text));
            int n = Ui(() => list.Items.Count);
            // The click handler is invoked by reflection with a null sender instead of through the
            // button.
            Ui(() => M(ascii, "btnSend_Click", null, EventArgs.Empty));
            Out("typed.reply", WaitRow(list, n, "+PRATE="));
            KeyPressEventArgs g = new KeyPressEventArgs('g'), a = new KeyPressEventArgs('a');
            // Handled after each call shows whether the handler refused that key; 'g' lies outside
            // the hex digits and 'a' inside.
            Ui(() => { M(ascii, "txtSend_KeyPress", txt, g); M(ascii, "txtSend_KeyPress", txt, a); });
            Out("typed.keys", g.Handled + "," + a.Handled);
            // Sends "123" with hex ticked, switches "41 54" back to text and sends an empty box;
            // message boxes raised by these are collected after 500 ms.
            Ui(() => txt.Text = "123");
            Ui(() => M(ascii, "btnSend_Click", null, EventArgs.Empty));
            Ui(() => txt.Text = "41 54");
            Ui(() => hex.Checked = false);
            Out("typed.text", Ui(() => txt.Text));
            Ui(() => txt.Text = "");
            Ui(() => M(ascii, "btnSend_Click", null, EventArgs.Empty));
            Thread.Sleep(500);
            Out("typed.messages", TakeMessages());
        }

        /// <summary>
        /// 15: 记录数据, then 保存数据 (the offer to open it is answered No)
        /// </summary>
        static void Record()
        {
            Out("record.caption", RecordDuring("record", () => Thread.Sleep(1500)));
            Out("record.messages", TakeMessages());
        }

        /// <summary>
        /// Records while the action runs; gives the menu caption while recording, writes the file's name and first lines.
        /// </summary>
        static string RecordDuring(string job, Action action)
        {
            ToolStripMenuItem item = F<ToolStripMenuItem>(main, "toolRecordDataStripMenuItem");
            // Drops messages left by earlier jobs so the caller's TakeMessages reports only those
            // raised while recording.
            TakeMessages();
            Ui(() => item.PerformClick());
            // The caption is read between the two clicks, while recording is on; 500 ms after the
            // second click the file is read.
            string caption = Ui(() => item.Text);
            action();
            Ui(() => item.PerformClick());
            Thread.Sleep(500);
            Out(job + ".file", Path.GetFileName(Common.strlogFile));
            // Backslashes become '/' so the program's path opens on a file system that separates
            // with '/'; only the first four lines are printed.
            Out(job + ".lines", string.Join(";", File.ReadAllLines(Common.strlogFile.Replace('\\', '/')).Take(4)));
            return caption;
        }

        /// <summary>
        /// 16: 清除数据 with the stream stopped
        /// </summary>
        static void Clear()
        {
            ListView list = F<ListView>(F(main, "asciiCtrl"), "listViewData");
            Key(Keys.F4);
            Thread.Sleep(800);
            // Counted just before and just after the clear; PerformClick runs on the UI thread, so
            // the handler has finished by the second count.
            Out("clear.before", Ui(() => list.Items.Count));
            Ui(() => F<ToolStripMenuItem>(main, "toolClearDataStripMenuItem1").PerformClick());
            Out("clear.after", Ui(() => list.Items.Count));
            TakeMessages();
            // Auto-detect is run once more; detect.zero pairs the rate it found with any message
            // boxes it raised.
            Ui(() => F<ToolStripMenuItem>(main, "aotoCheckDeviceToolStripMenuItem").PerformClick());
            Thread.Sleep(500);
            Out("detect.zero", Common.curRate + "," + TakeMessages());
            Key(Keys.F2);
        }

        /// <summary>
        /// 3: the baud menu
        /// </summary>
        static void Baud()
        {
            ToolStripMenuItem b115200 = F<ToolStripMenuItem>(main, "toolStripMenuItem3"), b9600 = F<ToolStripMenuItem>(main, "toolStripMenuItem2");
            Ui(() => b115200.PerformClick());
            // Compares the shared setting, the rate the port reports and which of the two items is
            // checked; 9600 is picked again afterwards for the later jobs.
            Out("baud.set", Common.curBaud + "," + Common.sPort.getBaudRate() + "," + Ui(() => b115200.Checked + "," + b9600.Checked));
            Ui(() => b9600.PerformClick());
        }

        /// <summary>
        /// 2: 关闭串口, SPort on the free line, then the port picked again from the menu
        /// </summary>
        static void SerialPort()
        {
            string port = Common.CurOpenSerialPort;
            // Port menu entries are found by Name: "Close" for the close item and the port name
            // for each port.
            Ui(() => PortMenu().DropDownItems["Close"].PerformClick());
            Thread.Sleep(1500);
            Out("close.open", Common.CurOpenSerialPort);
            SPort sPort = new SPort();
            string err;
            // With the program's port closed, a fresh SPort opens the same line at 9600; err is
            // appended so a failed open shows its text.
            Out("sport.open", sPort.bOpenSerialPort(port, 9600, out err) + err);
            string text = "";
            // Polls up to 20 times at 100 ms, stopping as soon as the accumulated text contains
            // "+PRATE=".
            for (int i = 0; i < 20 && !text.Contains("+PRATE="); i++)
            {
                sPort.iWrite(System.Text.Encoding.ASCII.GetBytes("AT+PRATE=?\r\n"));
                Thread.Sleep(100);
                byte[] data;
                if (sPort.bolReadData(out data)) text += System.Text.Encoding.ASCII.GetString(data);
            }
            // Keeps the text from the reply prefix to the next CR; if it never arrived, IndexOf
            // gives -1, Max turns that into 0 and the first CR-delimited piece of everything read
            // is printed.
            Out("sport.read", text.Substring(Math.Max(0, text.IndexOf("+PRATE="))).Split('\r')[0]);
            sPort.CloseSerialPort();
            Ui(() => PortMenu().DropDownItems[port].PerformClick());
            Out("reopen.open", Common.CurOpenSerialPort);
            Out("reopen.status", Ui(() => Status()));
            // a second line appears; picked from the menu, it stays open over the timer's ticks
            string other = port + "1";
            // socat makes a pseudo-terminal pair whose named end is the port name plus "1"; the
            // menu has 5 s to list it.
            using (Process line = Process.Start("socat", "pty,raw,echo=0,link=" + other + " pty,raw,echo=0"))
            {
                Wait(() => Ui(() => PortMenu().DropDownItems.ContainsKey(other)), 5000);
                Ui(() => PortMenu().DropDownItems[other].PerformClick());
                Thread.Sleep(2500);
                Out("pick.open", Common.CurOpenSerialPort);
                // The original port is picked again before the extra line is killed and its link
                // file removed.
                Ui(() => PortMenu().DropDownItems[port].PerformClick());
                line.Kill();
                File.Delete(other);
            }
        }

        /// <summary>
        /// 8, 9: the scan, ticks, 全选, single and loop reads and the runs of registers
        /// </summary>
        static void Modbus()
        {
            object list = F(main, "uCheckDeviceList1");
            Ui(() => F<ToolStripMenuItem>(main, "modbusToolStripMenuItem").PerformClick());
            // asked to read while its search runs and nothing is listed yet: the search goes on
            Ui(() => M(list, "AutoReadData"));
            Panel devices = F<Panel>(list, "panel2");
            object view = F(F(main, "frmRedReadWrite"), "uMoreDeviceView1");
            Wait(() => !Common.bolSearchDevice && Ui(() => devices.Controls.Count) > 0, 20000);
            // Each device box prints as its text, with "+" added when ticked.
            Out("scan.devices", Ui(() => string.Join(",", devices.Controls.OfType<CheckBox>().Select(c => c.Text + (c.Checked ? "+" : "")))));
            Out("scan.grid", Ui(() => Header(view)));
            Out("loop.running", Ui(() => F<Button>(view, "btnRead").Text));
            DataGridView grid = F<DataGridView>(F(view, "dataView1"), "dGView");
            // Convert.ToString turns a null cell into "", so an unfilled cell keeps the wait
            // going.
            Wait(() => Ui(() => Convert.ToString(grid.Rows[6].Cells[6].Value)) != "");
            Out("loop.status", Ui(() => Convert.ToString(grid.Rows[6].Cells[6].Value)));
            StopLoop(view);
            Out("loop.stopped", Ui(() => F<Button>(view, "btnRead").Text));
            Out("grid.single", SingleRead(view));
            CheckBox second = Ui(() => devices.Controls.OfType<CheckBox>().First(c => c.Text == "01"));
            // Setting Checked in code does not raise Click, so checkBox_Click is invoked by hand
            // afterwards.
            Ui(() => { second.Checked = true; M(list, "checkBox_Click", second, EventArgs.Empty); });
            Out("tick.grid", Ui(() => Header(view)));
            StopLoop(view);
            Ui(() => M(list, "btnAllSelect_Click", null, EventArgs.Empty));
            Out("all.grid", Ui(() => Header(view)));
            StopLoop(view);
            Out("grid.three", SingleRead(view));
            CheckBox select = F<CheckBox>(view, "chkSelect");
            Ui(() => select.Checked = false);
            Out("select.inverted", Ui(() => select.Text + "," + string.Join("", Enumerable.Range(0, grid.Rows.Count).Select(r => grid.Rows[r].Cells[0].Value))));
            Ui(() => select.Checked = true);
            List<bool> chosen = F<List<bool>>(view, "RegChooseList");
            Ui(() => chosen[3] = false);
            object[] run = { 0, (ushort)0, 0, 0 };
            // Invoke copies by-ref and out results back into the argument array, so run[1], run[2]
            // and run[3] are read after the call, and run[3] + 1 seeds the second call.
            M(view, "getRegCount", run);
            object[] next = { (int)run[3] + 1, (ushort)0, 0, 0 };
            M(view, "getRegCount", next);
            Out("runs", run[1] + "+" + run[2] + "," + next[1] + "+" + next[2]);
            Ui(() => chosen[3] = true);
            // A hover over column 3, row 1 with no mouse button pressed.
            DataGridViewCellMouseEventArgs hover = new DataGridViewCellMouseEventArgs(3, 1, 0, 0, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            Ui(() => M(view, "CellMouseMove", null, hover));
            Out("grid.tip", Ui(() => F<Label>(view, "tipMessage").Visible + "," + F<Label>(view, "tipMessage").Text));
        }

        /// <summary>
        /// 10: a clicked module cell fills the register box; hex and decimal writes
        /// </summary>
        static void ModbusWrite()
        {
            object view = F(F(main, "frmRedReadWrite"), "uMoreDeviceView1");
            object box = F(view, "uRegTextBox1");
            TextBox val = F<TextBox>(box, "txtVal");
            CheckBox hex = F<CheckBox>(box, "chkHex");
            // Column 8, row 5 is clicked; write.box prints the device, register, value and hex
            // state the click left in the box.
            Ui(() => M(view, "CellClick", null, new DataGridViewCellEventArgs(8, 5)));
            Out("write.box", Ui(() => F<Label>(box, "lblDeviceId").Text + "," + F<Label>(box, "lblReg").Text + "," + val.Text + "," + hex.Checked));
            // "00 0f" is written with hex ticked, then a fresh single read gives the same cell
            // back.
            Ui(() => { val.Text = "00 0f"; M(box, "btnWrite_Click", null, EventArgs.Empty); });
            Thread.Sleep(300);
            Out("write.hex", Cell(SingleRead(view), 5, 8));
            // Unticking and reticking hex, each followed by its Click handler, prints the value as
            // shown in both forms.
            Ui(() => { hex.Checked = false; M(box, "chkHex_Click", null, EventArgs.Empty); });
            string unticked = Ui(() => val.Text);
            Ui(() => { hex.Checked = true; M(box, "chkHex_Click", null, EventArgs.Empty); });
            Out("write.untick", unticked + "," + Ui(() => val.Text));
            Ui(() => { hex.Checked = false; val.Text = "20"; M(box, "btnWrite_Click", null, EventArgs.Empty); });
            Thread.Sleep(300);
            Out("write.dec", Cell(SingleRead(view), 5, 8));
            Ui(() => { val.Text = ""; M(box, "btnWrite_Click", null, EventArgs.Empty); });
            Out("write.empty", Ui(() => ((Control)box).Enabled));
        }

        /// <summary>
        /// 11: 恢复出厂 writes its value and follow-ups (温度补偿 0, 工作模式 1) to every listed module
        /// </summary>
        static void ModbusPreset()
        {
            object view = F(F(main, "frmRedReadWrite"), "uMoreDeviceView1");
            ClickCommand(Common.modbusXML.commandArr, "恢复出厂");
            Thread.Sleep(1500);
            string grid = SingleRead(view);
            Out("preset.modbus", string.Join(",", new[] { 5, 8, 11 }.Select(c => Cell(grid, 5, c))));
            // A single read inside RecordDuring puts Modbus traffic into the file printed under
            // the recordmodbus keys; the caption is discarded.
            RecordDuring("recordmodbus", () => SingleRead(view));
        }

        /// <summary>
        /// 12: 控制指令 opens the dialog; a row reads and writes the module
        /// </summary>
        static void ParmsDialog()
        {
            object view = F(F(main, "frmRedReadWrite"), "uMoreDeviceView1");
            // BeginInvoke, so this thread is not held until the click handler returns, which for a
            // dialog shown modally would be when it closes.
            main.BeginInvoke((Action)(() => F<Button>(view, "btnParmCommand").PerformClick()));
            Wait(() => Ui(() => Application.OpenForms.OfType<FrmParmsCommand>().Any()));
            Form dialog = Ui(() => Application.OpenForms.OfType<FrmParmsCommand>().First());
            // The constructor adds rows last entry first, so reversing the Controls order lists
            // them in commandArr order.
            Control[] rows = Ui(() => F<Panel>(dialog, "panelRows").Controls.Cast<Control>().Reverse().ToArray());
            Out("dialog.rows", string.Join(",", rows.Select(r => r.GetType().Name)));
            UCombox mode = rows.OfType<UCombox>().First();
            Ui(() => M(mode, "lblRead_Click", null, EventArgs.Empty));
            Out("dialog.option", Ui(() => F<ComboBox>(mode, "cmbValue").Text + "," + F<Label>(mode, "lblStatu").Text));
            Utextbox offset = rows.OfType<Utextbox>().First(r => Ui(() => F<Label>(r, "lblCaption").Text) == "温度补偿");
            Ui(() => { F<TextBox>(offset, "txtValue").Text = "1.5"; M(offset, "lblwrite_Click", null, EventArgs.Empty); });
            Thread.Sleep(300);
            Ui(() => { F<TextBox>(offset, "txtValue").Text = ""; M(offset, "lblRead_Click", null, EventArgs.Empty); });
            Out("dialog.number", Ui(() => F<TextBox>(offset, "txtValue").Text + "," + F<Label>(offset, "lblStatu").Text));
            // as a 4-byte command it reads two registers: 温度补偿 15 and 工作模式 1 give 15 * 65536 + 1
            RegInfo command = Common.modbusXML.commandArr.First(c => c.name == "温度补偿");
            // size is changed on the shared command entry only for this one read and set back to 2
            // at once, so later code sees it as before.
            command.size = 4;
            Ui(() => M(offset, "lblRead_Click", null, EventArgs.Empty));
            command.size = 2;
            Out("dialog.wide", Ui(() => F<TextBox>(offset, "txtValue").Text));
            TakeMessages();
            Ui(() => { F<TextBox>(offset, "txtValue").Text = "abc"; M(offset, "lblwrite_Click", null, EventArgs.Empty); });
            Out("dialog.nan", Ui(() => offset.Enabled) + "," + TakeMessages());
            Ui(() => dialog.Close());
        }

        /// <summary>
        /// 17: the small tab beside the device list
        /// </summary>
        static void Toolbox()
        {
            Form tool = F<Form>(main, "frmShowHid");
            Panel left = F<Panel>(main, "panelLeft");
            // Compares the tab's Left with the left panel's right edge in screen coordinates.
            Out("toolbox.modbus", Ui(() => tool.Visible + "," + (tool.Left == main.PointToScreen(new Point(left.Right, 0)).X)));
            Ui(() => M(tool, "lblShowHid_Click", null, EventArgs.Empty));
            // Once hidden, the tab's Left is compared with the window's client origin on screen.
            Out("toolbox.hidden", Ui(() => left.Visible + "," + (tool.Left == main.PointToScreen(Point.Empty).X)));
            Ui(() => M(tool, "lblShowHid_Click", null, EventArgs.Empty));
            Out("toolbox.shown", Ui(() => left.Visible.ToString()));
        }

        /// <summary>
        /// 13, 14: the id search, frames into columns, describe on hover, the rate box and the presets
        /// </summary>
        static void HighSpeed()
        {
            Ui(() => F<ToolStripMenuItem>(main, "highSpeedToolStripMenuItem").PerformClick());
            object hs = F(main, "HighSpeedCtrl");
            ListView list = F<ListView>(hs, "listViewData");
            Out("toolbox.highspeed", Ui(() => F<Form>(main, "frmShowHid").Visible));
            Out("hs.found", Common.highSpeedXML.DeviceId + "," + Common.highSpeedXML.speed);
            Wait(() => Ui(() => list.Items.Count) > 0);
            Thread.Sleep(300);
            // Subitems from the third on are the parsed columns of the first row.
            Out("hs.row", Ui(() => string.Join("|", list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(2).Select(s => s.Text))));
            Out("hs.tile", Ui(() => Tile(hs, 0)));
            Ui(() => M(hs, "uTablePanel1_UCellMouseMove", 0, Point.Empty));
            Out("hs.tip", Ui(() => F<Label>(hs, "tipMessage").Visible + "," + F<Label>(hs, "tipMessage").Text));
            object box = F(hs, "uRegTextBox1");
            Out("hs.box", Ui(() => F<Label>(box, "lblDeviceId").Text + "," + F<Label>(box, "lblReg").Text));
            // 10 is written through the high-speed register box, then the frame rate that results
            // is measured.
            Ui(() => { F<TextBox>(box, "txtVal").Text = "10"; M(box, "btnWrite_Click", null, EventArgs.Empty); });
            Out("hs.custom", FramesPerSecond());
            ClickCommand(Common.highSpeedXML.commandArr, "停止回传");
            Out("hs.stop", FramesPerSecond());
            Ui(() => M(hs, "ClearData"));
            // a write's echo ends inside a column, a bare header where the first column would begin
            Common.highSpeedXML.records.Enqueue(new byte[] { 0x00, 0x06, 0x00, 0xff, 0x00, 0x00, 0xb8, 0x2b });
            Common.highSpeedXML.records.Enqueue(new byte[] { 0x00, 0x03, 0x00 });
            Wait(() => Ui(() => list.Items.Count) > 1, 3000);
            Out("hs.short", Ui(() => string.Join(";", list.Items.Cast<ListViewItem>().Take(2).Select(i => i.SubItems[2].Text))));
            Out("hs.search", SearchReplies());
            TextBox txt = F<TextBox>(hs, "txtSend");
            CheckBox hex = F<CheckBox>(hs, "chkSendHex");
            // The box is cleared before hex is ticked, then given "zz", which is not hex;
            // unticking is where that text gets handled, and the box and any message box are
            // printed.
            Ui(() => { txt.Text = ""; hex.Checked = true; txt.Text = "zz"; });
            TakeMessages();
            Ui(() => hex.Checked = false);
            Out("hs.badhex", Ui(() => txt.Text) + "," + TakeMessages());
            ClickCommand(Common.highSpeedXML.commandArr, "回传100次/秒");
            Out("hs.fast", FramesPerSecond());
            RecordDuring("recordhs", () => Thread.Sleep(500));
        }

        /// <summary>
        /// 18: the translation of a started program's UI (LanguageType=1 instead of the shipped 0)
        /// </summary>
        static void Language()
        {
            // A second LConversion for language 1, built from the same language file and applied
            // to the main window, with the path written with backslashes as the program writes it.
            LanguageConversion.LConversion english = new LanguageConversion.LConversion(Common.TempXmlFile(Common.strAppPath + "\\xml\\language.xml"), 1);
            Ui(() => english.EnumControlConvertLanguage(main, "message"));
            Out("language.menu", Ui(() => string.Join(",", F<MenuStrip>(main, "menuStrip1").Items.Cast<ToolStripItem>().Select(i => i.Text))));
        }

        /// <summary>
        /// 23: closing the window while recording keeps what was recorded
        /// </summary>
        static void Close()
        {
            Ui(() => F<ToolStripMenuItem>(main, "toolRecordDataStripMenuItem").PerformClick());
            Thread.Sleep(500);
            // The window is closed while recording runs; close.record needs at least two '\n' and
            // a CRLF ending, i.e. no line cut off at the end.
            Ui(() => main.Close());
            string text = File.ReadAllText(Common.strlogFile.Replace('\\', '/'));
            Out("close.record", text.Split('\n').Length > 2 && text.EndsWith("\r\n"));
        }

        /// <summary>
        /// A search read that module 0 answers ends its wait at once; one to a silent address is marked 2
        /// (no reply) in the HighSpeed slots when its time is up. Gives that mark and whether both took
        /// well under the first read's timeout.
        /// </summary>
        static string SearchReplies()
        {
            byte[] answered = null, silent = null;
            // One-register reads of register 0 for addresses 0x00 and 0x50, built with the
            // program's own protocol object; both status slots are reset so any change comes from
            // these reads.
            Common.SAgreement.getRead(0x00, 0, 1, ref answered);
            Common.SAgreement.getRead(0x50, 0, 1, ref silent);
            Common.modbusXML.RegArr[0x00].statu = 0;
            Common.highSpeedXML.RegArr[0x50].statu = 0;
            Common.bolSearchDevice = true;
            DateTime start = DateTime.Now;
            // Queued as search commands with 3 s and 100 ms waits; the elapsed time stays under 2
            // s only if the answered read ends its 3 s wait early.
            Common.DownCommandList.Enqueue(new DownCommand(2) { cIndex = 0x00, bolSearch = true, delay = 3000, data = answered });
            Common.DownCommandList.Enqueue(new DownCommand(2) { cIndex = 0x50, bolSearch = true, delay = 100, data = silent });
            Wait(() => Common.highSpeedXML.RegArr[0x50].statu != 0, 5000);
            Common.bolSearchDevice = false;
            return Common.highSpeedXML.RegArr[0x50].statu + "," + ((DateTime.Now - start).TotalMilliseconds < 2000);
        }

        static int FramesPerSecond()
        {
            // After 600 ms the rate is measured: queue length plus the control's record_id, taken
            // 1 s apart, and the difference returned.
            Thread.Sleep(600);
            long first = Common.highSpeedXML.records.Count + F<long>(F(main, "HighSpeedCtrl"), "record_id");
            Thread.Sleep(1000);
            return (int)(Common.highSpeedXML.records.Count + F<long>(F(main, "HighSpeedCtrl"), "record_id") - first);
        }

        static void StopLoop(object view)
        {
            // Clicks only while the button shows the stop caption, so a loop that is already
            // stopped is not started again.
            if (Ui(() => F<Button>(view, "btnRead").Text) == "停止读取")
            {
                Ui(() => M(view, "btnRead_Click", null, EventArgs.Empty));
            }
            Thread.Sleep(500);
        }

        static string SingleRead(object view)
        {
            Ui(() => M(view, "btnSingleRead_Click", null, EventArgs.Empty));
            // The flag is polled from this thread, not through Ui, for up to 15 s; 200 ms more
            // passes before the grid is read.
            Wait(() => !F<bool>(view, "bolReading"), 15000);
            Thread.Sleep(200);
            DataGridView grid = F<DataGridView>(F(view, "dataView1"), "dGView");
            // Rows are joined with ';' and cells with '|', leaving out column 0, the select column
            // printed in select.inverted.
            return Ui(() => string.Join(";", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value)))));
        }

        static string Cell(string grid, int row, int col)
        {
            // Columns keep the grid's numbering, so 1 is subtracted for the dropped column 0;
            // Cell(g, 5, 8) is the 7th field of the 6th row.
            return grid.Split(';')[row].Split('|')[col - 1];
        }

        static string Header(object view)
        {
            object dataView = F(view, "dataView1");
            System.Collections.IList merges = F<System.Collections.IList>(dataView, "MergeList");
            // Prints the column count, then each merge entry's MergeColName, read by reflection.
            return F<DataGridView>(dataView, "dGView").Columns.Count + ":" + string.Join(",", merges.Cast<object>().Select(m => m.GetType().GetProperty("MergeColName").GetValue(m, null)));
        }

        static string Tile(object ctrl, int index)
        {
            object panel = F(ctrl, "uTablePanel1");
            UCell[,] cells = F<UCell[,]>(panel, "lblTxtArr");
            // Tiles run three to a row, so index 4 is cell [1, 1].
            return F<Label>(cells[index / 3, index % 3], "lblValue").Text;
        }

        static string WaitRow(ListView list, int before, string prefix)
        {
            string found = "";
            // With before rows earlier and new rows on top, Take(count - before + 1) covers the
            // new rows plus one; e.g. 10 before and 13 now searches the top 4. Max keeps at least
            // one, and "" comes back after 8 s.
            Wait(() => (found = Ui(() => list.Items.Cast<ListViewItem>().Take(Math.Max(1, list.Items.Count - before + 1))
                .Select(i => i.SubItems[2].Text).FirstOrDefault(t => t.StartsWith(prefix)) ?? "")) != "", 8000);
            return found;
        }

        static void Send(string command)
        {
            // Goes straight on the program's shared DownCommandList with CRLF appended, bypassing
            // the send box.
            Common.DownCommandList.Enqueue(new DownCommand(0) { data = System.Text.Encoding.ASCII.GetBytes(command + "\r\n") });
        }

        static void ClickCommand<T>(List<T> commands, string name)
        {
            // cmdlabel is read by reflection so any command type works; the first label with
            // matching text is used, and First throws if none matches.
            Label label = (Label)commands.Cast<object>().Select(c => c.GetType().GetProperty("cmdlabel").GetValue(c, null))
                .First(l => ((Label)l).Text == name);
            // OnClick is protected, so it is invoked by reflection to raise the label's Click as a
            // user click would.
            Ui(() => typeof(Label).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty }));
        }

        static void Key(Keys key)
        {
            // The form's KeyUp handler is called directly, then 300 ms passes before the caller
            // goes on.
            Ui(() => M(main, "FrmMain_KeyUp", main, new KeyEventArgs(key)));
            Thread.Sleep(300);
        }

        static string Status()
        {
            return F<ToolStripStatusLabel>(main, "toolStripStatusLabel2").Text;
        }

        static ToolStripMenuItem PortMenu()
        {
            return F<ToolStripMenuItem>(main, "serialPortToolStripMenuItem");
        }

        /// <summary>
        /// Answers every message box (Yes/No boxes with answer) and keeps its text.
        /// </summary>
        static void AnswerMessageBoxes()
        {
            while (true)
            {
                Thread.Sleep(100);
                try
                {
                    Ui(() =>
                    {
                        // Every 100 ms, on the UI thread, open boxes are found by the type name
                        // MessageBoxForm, their text is kept and the button labelled with answer,
                        // or else the first, is clicked; any exception is swallowed so the loop
                        // keeps going.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            lock (messages) messages.Add(F<string>(box, "msgbox_text"));
                            Button[] buttons = F<Button[]>(box, "buttons").Where(b => b != null).ToArray();
                            (buttons.FirstOrDefault(b => b.Text == answer) ?? buttons[0]).PerformClick();
                        }
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        static string TakeMessages()
        {
            lock (messages)
            {
                string all = string.Join("|", messages);
                messages.Clear();
                return all;
            }
        }

        static object F(object o, string name)
        {
            // Walks up the base types because GetField on a derived type does not return private
            // fields declared in a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        static T F<T>(object o, string name)
        {
            return (T)F(o, name);
        }

        static object M(object o, string name, params object[] args)
        {
            // Unlike F, no walk up the base types, so a private method declared in a base class
            // gives null and Invoke then throws NullReferenceException.
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        static void Ui(Action action)
        {
            // Control.Invoke runs the delegate on the main window's thread and waits for it; an
            // exception thrown there comes back to this caller.
            main.Invoke(action);
        }

        static T Ui<T>(Func<T> func)
        {
            return (T)main.Invoke(func);
        }

        static bool Wait(Func<bool> condition, int ms = 10000)
        {
            // Polls every 50 ms until the condition holds or ms runs out, treating an exception as
            // false; on timeout the caller gets false and decides whether to go on.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try
                {
                    if (condition()) return true;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
            return false;
        }

        static void Out(string key, object value)
        {
            // CR and LF are escaped so each value stays on its own '@key=value' line;
            // Convert.ToString prints null as an empty value.
            Console.WriteLine("@" + key + "=" + Convert.ToString(value).Replace("\r", "\\r").Replace("\n", "\\n"));
        }
    }
}
