// 替身（stand-in）：传感器模块（设备本身，不是本项目的代码）。
// 由socat在串口线另一端启动，标准输入为程序发来的字节，标准输出为模块发回的字节；日志写到标准错误。
// 一条线上挂几个模块（地址0x00起连续，个数为第一个参数，默认3），按程序代码的期望应答：
//   文本：AT+PRATE=? 回 CR LF +PRATE=<速率> CR LF（AT应答常见的格式，前面先有一个空行）；AT+PRATE=<n> 设置每秒回传行数（0为停止）；AT+RESET 复位
//         （静默约0.3秒，速率恢复默认）。速率大于0时按ASCII.XML的格式（名:值，逗号分隔，CR LF结尾）回传数据行。
//   Modbus RTU：0x03读寄存器（寄存器0x00为模块地址），0x06写寄存器并原样应答；CRC错或地址不符不应答。
//   寄存器0xff为高速回传速率：大于0时按HighSpeed.XML的列（X、Y、Z、温度各2字节，计数4字节）
//   以0x03应答的格式回传，每秒最多100帧；0为停止。
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace SensorModule
{
    class Program
    {
        const int DefaultRate = 5;
        static readonly object sync = new object();
        static Stream output;
        static ushort[][] regs;
        static int asciiRate = DefaultRate;
        static DateTime silentUntil = DateTime.MinValue;
        static uint frameCount = 0;
        static readonly Random rnd = new Random();

        static void Main(string[] args)
        {
            int modules = args.Length > 0 ? int.Parse(args[0]) : 3;
            regs = new ushort[modules][];
            for (int i = 0; i < modules; i++)
            {
                regs[i] = new ushort[256];
                // Module 0 gets address 0x00 and answers requests sent to it. Under Modbus RTU,
                // address 0 is broadcast, and no slave replies to it.
                regs[i][0x00] = (ushort)i;  //模块地址
                regs[i][0x06] = 1;          //工作模式
            }
            output = Console.OpenStandardOutput();
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
            StreamLoop();
        }

        /// <summary>
        /// 读取程序发来的字节，拆出文本指令和Modbus请求
        /// </summary>
        static void ReadLoop()
        {
            Stream input = Console.OpenStandardInput();
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[1024];
            int n;
            while ((n = input.Read(chunk, 0, chunk.Length)) > 0)
            {
                for (int i = 0; i < n; i++) buf.Add(chunk[i]);
                while (buf.Count >= 2)
                {
                    if (buf[0] == 'A' && buf[1] == 'T')
                    {
                        int end = IndexOfCrLf(buf);
                        if (end < 0)
                        {
                            if (buf.Count > 64) buf.RemoveAt(0);
                            break;
                        }
                        string line = System.Text.Encoding.ASCII.GetString(buf.GetRange(0, end).ToArray());
                        buf.RemoveRange(0, end + 2);
                        OnText(line);
                    }
                    else if (buf.Count >= 8)
                    {
                        // Frames are found by sliding forward one byte at a time until eight bytes
                        // end in a valid CRC. Modbus RTU instead separates frames by a silence of
                        // 3.5 character times.
                        byte[] req = buf.GetRange(0, 8).ToArray();
                        if (Crc(req, 6) == (req[6] | req[7] << 8))
                        {
                            buf.RemoveRange(0, 8);
                            OnModbus(req);
                        }
                        else
                        {
                            buf.RemoveAt(0);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            Environment.Exit(0);
        }

        static int IndexOfCrLf(List<byte> buf)
        {
            for (int i = 0; i + 1 < buf.Count; i++)
            {
                if (buf[i] == 13 && buf[i + 1] == 10) return i;
            }
            return -1;
        }

        static void OnText(string line)
        {
            Console.Error.WriteLine("module: " + line);
            if (DateTime.Now < silentUntil) return;
            if (line == "AT+PRATE=?")
            {
                Send(System.Text.Encoding.ASCII.GetBytes("\r\n+PRATE=" + asciiRate + "\r\n"));
            }
            else if (line.StartsWith("AT+PRATE="))
            {
                int rate;
                if (int.TryParse(line.Substring(9), out rate) && rate >= 0) asciiRate = rate;
            }
            else if (line == "AT+RESET")
            {
                asciiRate = DefaultRate;
                for (int i = 0; i < regs.Length; i++) regs[i][0xff] = 0;
                silentUntil = DateTime.Now.AddMilliseconds(300);
            }
        }

        static void OnModbus(byte[] req)
        {
            int dev = req[0];
            if (dev >= regs.Length || DateTime.Now < silentUntil) return;
            int reg = req[2] << 8 | req[3];
            int val = req[4] << 8 | req[5];
            if (req[1] == 0x03)
            {
                if (val < 1 || val > 125 || reg + val > 256)
                {
                    Send(WithCrc(new byte[] { (byte)dev, 0x83, 0x02 }));
                    return;
                }
                byte[] reply = new byte[3 + val * 2];
                reply[0] = (byte)dev;
                reply[1] = 0x03;
                reply[2] = (byte)(val * 2);
                for (int i = 0; i < val; i++)
                {
                    ushort v = Value(dev, reg + i);
                    reply[3 + i * 2] = (byte)(v >> 8);
                    reply[4 + i * 2] = (byte)v;
                }
                Send(WithCrc(reply));
            }
            else if (req[1] == 0x06)
            {
                if (reg > 0xff)
                {
                    Send(WithCrc(new byte[] { (byte)dev, 0x86, 0x02 }));
                    return;
                }
                regs[dev][reg] = (ushort)val;
                Console.Error.WriteLine("module " + dev + ": reg " + reg.ToString("x2") + " = " + val);
                Send(req);
            }
            else
            {
                Send(WithCrc(new byte[] { (byte)dev, (byte)(req[1] | 0x80), 0x01 }));
            }
        }

        /// <summary>
        /// 寄存器值；测量值（温度、湿度、气压、光照）随时间变化
        /// </summary>
        static ushort Value(int dev, int reg)
        {
            double t = (DateTime.Now - DateTime.Today).TotalSeconds;
            switch (reg)
            {
                case 0x01: return (ushort)(250 + dev * 10 + (int)(20 * Math.Sin(t / 10)));  //温度×10
                case 0x02: return (ushort)(600 + (int)(50 * Math.Sin(t / 7)));              //湿度×10
                case 0x03: return (ushort)(10130 + rnd.Next(5));                            //气压×10
                case 0x04: return (ushort)(500 + rnd.Next(100));                            //光照
                default: return regs[dev][reg];
            }
        }

        /// <summary>
        /// 定时回传：文本数据行，各模块的高速帧
        /// </summary>
        static void StreamLoop()
        {
            DateTime nextLine = DateTime.Now;
            DateTime[] nextFrame = new DateTime[regs.Length];
            while (true)
            {
                DateTime now = DateTime.Now;
                if (now >= silentUntil)
                {
                    if (asciiRate > 0 && now >= nextLine)
                    {
                        string line = "T:" + Value(0, 1) + ",H:" + (Value(0, 2) / 10.0).ToString("0.0")
                            + ",P:" + (Value(0, 3) / 10.0).ToString("0.0") + ",L:" + Value(0, 4) + "\r\n";
                        Send(System.Text.Encoding.ASCII.GetBytes(line));
                        nextLine = now.AddMilliseconds(1000.0 / asciiRate);
                    }
                    for (int dev = 0; dev < regs.Length; dev++)
                    {
                        int rate = Math.Min((int)regs[dev][0xff], 100);
                        if (rate > 0 && now >= nextFrame[dev])
                        {
                            Send(HighSpeedFrame(dev, now));
                            nextFrame[dev] = now.AddMilliseconds(1000.0 / rate);
                        }
                    }
                }
                Thread.Sleep(2);
            }
        }

        static byte[] HighSpeedFrame(int dev, DateTime now)
        {
            double t = (now - DateTime.Today).TotalSeconds;
            short[] values = { (short)(1000 * Math.Sin(t)), (short)(1000 * Math.Cos(t)), (short)(1000 + rnd.Next(-20, 20)), (short)(250 + dev * 10) };
            byte[] frame = new byte[3 + 12];
            frame[0] = (byte)dev;
            frame[1] = 0x03;
            frame[2] = 12;
            for (int i = 0; i < values.Length; i++)
            {
                frame[3 + i * 2] = (byte)(values[i] >> 8);
                frame[4 + i * 2] = (byte)values[i];
            }
            uint count = ++frameCount;
            frame[11] = (byte)(count >> 24);
            frame[12] = (byte)(count >> 16);
            frame[13] = (byte)(count >> 8);
            frame[14] = (byte)count;
            return WithCrc(frame);
        }

        static void Send(byte[] data)
        {
            lock (sync)
            {
                output.Write(data, 0, data.Length);
                output.Flush();
            }
        }

        static byte[] WithCrc(byte[] data)
        {
            ushort crc = Crc(data, data.Length);
            byte[] frame = new byte[data.Length + 2];
            data.CopyTo(frame, 0);
            frame[data.Length] = (byte)crc;
            frame[data.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        static ushort Crc(byte[] data, int count)
        {
            ushort crc = 0xffff;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xa001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
