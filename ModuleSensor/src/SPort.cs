/*
 * Wraps a SerialPort for opening, reading, writing and closing, with 8-N-1 defaults and 15-second
 * timeouts. The public property values reach the port only in bOpenSerialPort, which first closes
 * any earlier port. A private bolClose flag makes bolReadData return nothing while a close is in
 * progress; CloseSerialPort sets it before its short wait, and each successful open clears it.
 * Failures come back as false or error codes instead of exceptions.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace ModuleSensor
{
    public class SPort
    {
        private SerialPort com;
        
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public int WriteTimeout { get; set; }
        public int ReadTimeout { get; set; }
        /// <summary>
        /// True from the start of CloseSerialPort until the next successful open; if an open fails,
        /// the flag stays true and reads keep returning false.
        /// </summary>
        private bool bolClose = false;
        public SPort()
        {
            com = new SerialPort();
            DataBits = 8;
            StopBits = System.IO.Ports.StopBits.One;
            Parity = System.IO.Ports.Parity.None;
            com.ReadBufferSize = 8192;   //缓冲区大小
            com.WriteBufferSize = 256;
            com.DtrEnable = false;
            WriteTimeout = 15000;
            ReadTimeout = 15000;            
        }

        public bool bOpenSerialPort(string PortName, int BaudRate, out string strErr)
        {
            strErr="";
            try
            {
                // Closing first sets bolClose and waits about 15 ms, even when no port was open.
                CloseSerialPort();
                com.BaudRate = BaudRate;      //设置波特率
                com.PortName = PortName;      //定义串口号
                com.DataBits = DataBits;               //设置数据位,默认为8位
                com.StopBits = StopBits;      //定义停止位
                com.Parity = Parity;                  //无奇偶标校位
                com.WriteTimeout = WriteTimeout;         //设置过时时间
                com.ReadTimeout = ReadTimeout;

                //打开该端口
                com.Open();
                
                // Clears both buffers right after opening, so the first read returns only bytes
                // that arrive after the open.
                DiscardInBuffer();
                DiscardOutBuffer();
                bolClose = false;
                return true;

            }
            catch (Exception ex)
            {
                strErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reopens with the port's current settings, and only when it is open now; a closed port
        /// returns false without an attempt.
        /// </summary>
        public bool bReOpenSerialPort()
        {
            //不能在SerialPort的DataReceived处理过程中调用Close函数，也不能调用Dispose函数
            if (!com.IsOpen)
            {
                return false;
            }
            try
            {
                CloseSerialPort();
                com.Open();
                DiscardInBuffer();
                DiscardOutBuffer();
                bolClose = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string getSerialPortName()
        {
            if (com.IsOpen)
            {
                return com.PortName;
            }
            return "";
        }

        public bool bolReadData(out byte[] data)
        {
            bool bol = false;
            // data is never null; when nothing is read it is a one-byte array, so callers must
            // check the return value first.
            data = new byte[1];

            if (bolClose)
            {
                return bol;
            }
            try
            {
                // Any exception here, for example when the port is not open, is logged and
                // reported as false.
                int temp = com.BytesToRead;

                if (temp > 0)
                {
                    byte[] data1 = new byte[temp];
                    // Read可能少于BytesToRead，只保留实际读到的字节
                    Array.Resize(ref data1, com.Read(data1, 0, temp));
                    data = data1;
                    bol = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DataReceived error:" + ex.Message);
            }
            return bol;            
        }

        /// <summary>
        /// Returns 0 on success, -1 if the port is not open, and -2 if Write throws, for example
        /// after WriteTimeout.
        /// </summary>
        public int iWrite(byte[] byteSend)
        {
            //发送命令
            if (!com.IsOpen)
            {
                return -1;
            }

            try
            {
                com.Write(byteSend, 0, byteSend.Length);
                return 0;
            }
            catch (Exception)
            {
                return -2;
            }
        }

        /// <summary>
        /// 动态设置波特率
        /// </summary>
        /// <param name="BaudRate">新波特率</param>
        public void setBaudRate(int BaudRate)
        {
            // Takes effect only on an open port; on a closed port nothing happens, and a later
            // bOpenSerialPort applies its own BaudRate argument.
            if (com.IsOpen)
            {
                try
                {
                    com.BaudRate = BaudRate;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(com.PortName+"设置波特率("+BaudRate+"):" + ex.Message);
                }
            }            
        }

        /// <summary>
        /// 获取当前波特率
        /// </summary>
        public int getBaudRate()
        {           
            // Reads the port's value even while closed, so it reports the last rate that was set.
            return com.BaudRate;
        }

        /// <summary>
        /// 清空输入缓冲区
        /// </summary>
       public void DiscardInBuffer()
        {
            if (!com.IsOpen)
            {
                return;
            }
            try
            {
                com.DiscardInBuffer();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 清空输出缓冲区
        /// </summary>
        public void DiscardOutBuffer()
        {
            if (!com.IsOpen)
            {
                return;
            }
            try
            {
                com.DiscardOutBuffer();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 延时函数（毫秒）
        /// </summary>
        /// <param name="Milliseconds">延时时间,单位MS</param>
        public void DelayTimes(int Milliseconds)
        {
            System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
            int temp = 0;
            timer.Start();
            // Checks elapsed time before each 1 ms sleep while pumping Windows messages through
            // Application.DoEvents, so UI and other event handlers can run during the wait; a
            // value of 0 or less returns at once.
            while (Milliseconds > temp)
            {
                temp = (int)timer.ElapsedMilliseconds;
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            timer.Stop();
            timer = null;
        }

        public void CloseSerialPort()
        {
            try
            {
                    // The flag is raised before the 15 ms wait so that bolReadData stops touching
                    // the port before Close runs; exceptions from Close are logged, not rethrown.
                    bolClose = true;
                    DelayTimes(15);
                    com.Close();
                    Console.WriteLine("closePort");
            }
            catch (Exception ex)
            {
                Console.WriteLine("CloseSerialPort:" + ex.Message);
            }
        }
    }
}
