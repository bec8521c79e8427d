/*
 * Probes every serial port in parallel to find one that answers the AT+PRATE=? query. It records
 * that port, the baud rate that worked and the rate the module reports. When the form is shown it
 * starts one background thread per port. Each thread cycles through 9600, 115200 and 460800,
 * sending the query three times and reading once per rate. The first "+PRATE=" reply sets
 * Common.curRate, curBaud and curPortName and stops every thread. The thread that finishes last
 * closes the form on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Threading;
using System.Linq;
using System.IO.Ports;

namespace ModuleSensor
{
    public partial class FrmAutoCheck : Form
    {
        /// <summary>
        /// 自动检测线程列表
        /// </summary>
        List<Thread> checkTh;
        /// <summary>
        /// 循环标志
        /// </summary>
        bool bolLoop = true;
       
        /// <summary>
        /// 速率列表
        /// </summary>
        List<int> Ratelst=new List<int>();

        /// <summary>
        /// 线程计数器
        /// </summary>
        int threadCount = 0;

        /// <summary>
        /// 锁定对象
        /// </summary>
        object lockobj = new object();

        public FrmAutoCheck()
        {
            InitializeComponent();
        }

        private void FrmAutoCheck_Load(object sender, EventArgs e)
        {
            this.Icon = Common.ModularIco;
            // Rates are tried in this order; Ratelst must be filled here, before Shown starts the
            // threads that index it.
            Ratelst.Add(9600);
            Ratelst.Add(115200);
            Ratelst.Add(460800);
            Common.LanguageC.EnumControlConvertLanguage(this,"message");
        }



        private void FrmAutoCheck_Shown(object sender, EventArgs e)
        {
            checkTh = new List<Thread>();
            //记录存在的设备
            threadCount = SerialPort.GetPortNames().Length;
            foreach (string serialName in SerialPort.GetPortNames())
            {
                int count = checkTh.Count;
                checkTh.Add(new Thread(checkDataThread));
                checkTh[count].IsBackground = true;
                // The thread receives "index|portName", for example "0|COM3"; the index lets it
                // find its own Thread object in checkTh.
                checkTh[count].Start(count + "|" + serialName);
            }
            if (threadCount <= 0)
            {
                //没有串口时直接关闭窗口
                Close();
            }
        }

        private void checkDataThread(object parms)
        {
            string[] parmArr = parms.ToString().Split('|');
            //创建一个串口对象
            SPort sPort = new SPort();
            string str;
            string PortName = parmArr[1];
            int index = int.Parse(parmArr[0]);
            int iBaudrate = 0;
            // Opens at the first rate, 9600; if opening fails, the thread skips probing and only
            // decrements threadCount.
            if (sPort.bOpenSerialPort(PortName, Ratelst[iBaudrate],out str))
            {
                //标志是否是新一次写命令
                bool bolwcommand = true;
                //召唤数据包命令
                byte[] byteArr = Encoding.Default.GetBytes("AT+PRATE=?\r\n");
                byte[] ReadByteArray;
                List<byte> dataBytelst=new List<byte>();
                string strdatebyte = "";
                // search starts at 3 and drops by one after each full pass over the rates; the
                // loop ends once it goes below zero, so at most four passes are made per port.
                int search = 3;//检测3轮
                while (bolLoop)
                {
                    // Iterations alternate. A write iteration clears the input buffer and sends
                    // the query three times, 50 ms apart. The next iteration reads once and then
                    // moves to the next rate, whether or not a reply came.
                    if (bolwcommand)
                    {
                        dataBytelst.Clear();
                        bolwcommand = false;
                        //清除缓存
                        sPort.DiscardInBuffer();
                        //发送数据
                        for (int i = 0; i < 3; i++)
                        {
                            sPort.iWrite(byteArr);
                            Thread.Sleep(50);
                        }
                    }
                    else
                    {
                        //读取数据
                        if (sPort.bolReadData(out ReadByteArray))
                        {
                            strdatebyte = "";
                            foreach (byte by in ReadByteArray)
                            {
                                // Hex dump for the console log; for example the bytes 0x2B and
                                // 0x50 give "2b 50 ".
                                strdatebyte += by.ToString("x2") + " ";
                                //放入缓冲区
                                dataBytelst.Add(by);
                                // Bytes accumulate until a CR LF pair. The pair is removed before
                                // the prefix test, and a line that does not match is discarded;
                                // a bare CR LF before the reply line is an empty line and is
                                // discarded too.
                                if (dataBytelst.Count >= 2)
                                {
                                    //找寻回车符结束
                                    if (dataBytelst[dataBytelst.Count - 2] == 13
                                        && dataBytelst[dataBytelst.Count - 1] == 10)
                                    {
                                        // The line excludes the CR LF; a reply of "+PRATE=115200"
                                        // sets curRate to 115200, taken from the text after '='.
                                        string strLine = Common.byteToSTR(dataBytelst.ToArray(), 0, dataBytelst.Count - 2);
                                        if (strLine.StartsWith("+PRATE="))
                                        {
                                            //已配置的波特率
                                            Common.curRate = int.Parse(strLine.Substring(strLine.IndexOf("=") + 1).Trim());
                                            //当前波特率
                                            Common.curBaud = Ratelst[iBaudrate];

                                            //当前通信端口
                                            Common.curPortName = PortName;
                                            //退出循环
                                            bolLoop = false;
                                            break;
                                        }
                                        dataBytelst.Clear();
                                    }
                                }
                                //匹配到波特率退出
                                if (Common.curBaud != -1)
                                {
                                    break;
                                }
                            }
                            //输出日志信息
                            Console.WriteLine(Ratelst[iBaudrate] + "=" + strdatebyte);
                        }

                        bolwcommand = true;
                        //波特率递增
                        iBaudrate++;
                        //匹配到波特率退出
                        if (Common.curBaud != -1)
                        {
                            // curBaud can also be set by another port's thread, so each thread
                            // stops as soon as any port has matched, not only its own.
                            break;
                        }
                        if (iBaudrate >= Ratelst.Count)
                        {
                            // After the last rate, one pass is counted and probing wraps back to
                            // 9600.
                            search--;
                            if (search < 0)
                            {
                                break;
                            }
                            iBaudrate = 0;
                        }
                        //重置波特率
                        sPort.setBaudRate(Ratelst[iBaudrate]);
                        Thread.Sleep(10);
                    }
                    //匹配到波特率退出
                    if (Common.curBaud != -1)
                    {
                        break;
                    }
                    //等待模块应答
                    checkTh[index].Join(Ratelst[iBaudrate]>9600?50:90);
                }

                //关闭串口
                sPort.CloseSerialPort();
                sPort = null;
            }
            // Every probing thread decrements threadCount, so this is done under lockobj. The
            // thread that reaches zero posts Close through BeginInvoke, because the form must be
            // closed on its UI thread.
            lock (lockobj)
            {
                threadCount--;
                if (threadCount <= 0)
                {
                    //关闭窗口
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        Close();
                    }));
                }
            }
        }

        private void FrmAutoCheck_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing bolLoop makes every probing thread leave its loop at the next check; they
            // are background threads and do not keep the process alive.
            bolLoop = false;
        }

       
    }
}
