/*
 * Process-wide shared state and helpers for the sensor tool. Init must run after strAppPath is
 * set. It creates the Java helper and pauses 500 ms while still pumping window messages. It then
 * builds the ASCII, Modbus and high-speed configuration objects, followed by the command queue,
 * serial port and protocol parser. Last it builds the language converter, whose file is first
 * rewritten by TempXmlFile. The other helpers cover byte-to-text decoding, hotkey name lookup,
 * numeric-text checks and translated message boxes. DownCommand is the item type of the outbound
 * command queue.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using SensorAgreement;
using ConfigHelper;
using LanguageConversion;
using System.Drawing;
using DllJavaMethod;

namespace ModuleSensor
{
    #region 公共类
    public static class Common
    {
        #region 公共变量

        /// <summary>
        /// 程序图标
        /// </summary>
        public static Icon ModularIco;
        /// <summary>
        /// 解析ASCII协议的XML文件
        /// </summary>
        public static AsciiXML asciiXML;
        /// <summary>
        /// 解析ModbusA讯数据包XML文件
        /// </summary>
        public static ModbusXML modbusXML;
        /// <summary>
        /// 高速流数据包XMl文件
        /// </summary>
        public static HighSpeedXML highSpeedXML;
        /// <summary>
        /// 下行指令表
        /// </summary>
        public static ConcurrentQueue<DownCommand> DownCommandList;
        /// <summary>
        /// 串口对象
        /// </summary>
        public static SPort sPort;

        /// <summary>
        /// Read once by Init when LanguageC is created.
        /// </summary>
        public static byte LanguageType = 0; //0为中文 1为英文

        public static LanguageConversion.LConversion LanguageC = null;//语言转换对象

        /// <summary>
        /// 程序当前路径
        /// </summary>
        public static string strAppPath = "";
        /// <summary>
        /// 程序是否退出的标志
        /// </summary>
        public static bool bolExit = false;
        /// <summary>
        /// 数据记录标志
        /// </summary>
        public static byte bRecordFlag = 0;
        /// <summary>
        /// 数据记录对象
        /// </summary>
        public static StreamWriter swRecord = null;
        /// <summary>
        /// 串口日志
        /// </summary>
        public static string strlogFile = "";

        /// <summary>
        /// 当前串口波特率
        /// </summary>
        public static int curBaud = -1;
        /// <summary>
        /// 当前模块通信波特率
        /// </summary>
        public static int curRate = -1;
        /// <summary>
        /// 同行串口
        /// </summary>
        public static string curPortName = "";
        /// <summary>
        /// 当前打开的串口
        /// </summary>
        public static string CurOpenSerialPort = "";
        /// <summary>
        /// 是否已设置快捷键
        /// </summary>
        public static bool bolHotKey = false;

        /// <summary>
        /// 解析模块协议对象
        /// </summary>
        public static Operate SAgreement = null;
        /// <summary>
        /// 是否搜索次设备
        /// </summary>
        public static bool bolSearchDevice = false;

        /// <summary>
        /// 当前模式
        /// </summary>
        public static int curMode = 0;

        /// <summary>
        /// 主窗口定位坐标
        /// </summary>
        public static Point MAIpoint;

        public static JavaMethod JavaExe;

        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {

            JavaExe = new JavaMethod();//调用java

            // Waits 500 ms through DelayTimes, which keeps the message loop running in the
            // meantime.
            DelayTimes(500);


  
            #region  读取XML文件并且初始化
            // AsciiXML loads ASCII.XML inside its constructor, so its load result is already
            // available once this line returns.
            asciiXML = new AsciiXML();
            modbusXML = new ModbusXML();
            highSpeedXML = new HighSpeedXML();
            #endregion
                #region 初始化参数
            DownCommandList = new ConcurrentQueue<DownCommand>();
            sPort = new SPort();
            SAgreement = new Operate(DataTypeEnum.TypeEnum.ModelType.Sensor);
            #endregion
            //获取语言XML文件
            string xmlfile = strAppPath + "\\xml\\language.xml";
            //对XML文件进行预处理解决特殊字符的问题
            xmlfile = Common.TempXmlFile(xmlfile);
            // LConversion receives the rewritten temp.xml path, or an empty string if TempXmlFile
            // failed.
            LanguageC = new LConversion(xmlfile,LanguageType);


        }//Init



        #region 延时函数

        /// <summary>
        /// 延时函数
        /// </summary>
        /// <param name="Milliseconds">延时毫秒数</param>
        public static void DelayTimes(int Milliseconds)
        {
            Stopwatch sw = new Stopwatch();
            int nTime = 0;
            sw.Start();//开始计时
            // Busy-waits with 1 ms sleeps while calling Application.DoEvents, so the window keeps
            // handling messages. Zero or a negative value returns at once, because nTime starts at
            // 0.
            while (Milliseconds > nTime)
            {
                nTime = (int)sw.ElapsedMilliseconds;//获取计时数据
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);

            }
            sw.Stop();
            sw = null;
        }

        #endregion

        /// <summary>
        /// ASCII编码数据转换为字符串
        /// </summary>
        /// <param name="data">读取的字节流</param>
        /// <param name="startIndex">起始位置</param>
        /// <param name="dataCount">转换个数</param>
        /// <returns></returns>
        public static string byteToSTR(byte[] data, int startIndex, int dataCount)
        {
            string strResult = "";
            try
            {
                // Decodes with Encoding.Default, the same encoding AsciiXML uses for text-mode
                // commands; an out-of-range startIndex or dataCount is caught and yields an empty
                // string.
                strResult = Encoding.Default.GetString(data, startIndex, dataCount);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("转换异常：" + e.Message);
            }
            return strResult;

        }

        /// <summary>
        /// 清空指令队列
        /// </summary>
        public static void ClearCommand()
        {
            DownCommand downCmd=null;
            // Drops every queued command by dequeuing until Count reaches zero; commands enqueued
            // by another thread meanwhile are also dropped if they arrive before the loop ends.
            while (Common.DownCommandList.Count > 0)
            {
                Common.DownCommandList.TryDequeue(out downCmd);
            }
        }

        /// <summary>
        /// 得到系统对应按键
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static int getHotKeyValue(string strKey)
        {
            int iVal = 0;
            switch (strKey.ToUpper())
            {
                case "F1":
                case "F2":
                case "F3":
                case "F4":
                case "F5":
                case "F6":
                case "F7":
                case "F8":
                case "F9":
                case "F10":
                case "F11":
                case "F12":
                    // F1 to F12 map to 112 to 123, the Keys.F1 to Keys.F12 values; for example
                    // "F5" gives 111 + 5 = 116.
                    iVal = 111 + int.Parse(strKey.Substring(1));
                    break;
                case "ESC":
                    iVal = (int)Keys.Escape;
                    break;
                case "SPACE":
                    iVal = (int)Keys.Space;
                    break;
                case "ENTER":
                    iVal = (int)Keys.Enter;
                    break;
                case "SHIFT":
                    iVal = (int)Keys.ShiftKey;//SHIFT键
                    break;
                case "CTRL":
                    iVal = (int)Keys.ControlKey;//CTRL键
                    break;
                case "ALT":
                    iVal = (int)Keys.Menu;//ALT键
                    break;
                case "上":
                    iVal = (int)Keys.Up;//上箭头
                    break;
                case "下":
                    iVal = (int)Keys.Down;//下箭头
                    break;
                case "左":
                    iVal = (int)Keys.Left;//左箭头
                    break;
                case "右":
                    iVal = (int)Keys.Right;//右箭头
                    break;
            }

            // Any other single character falls back to the first Encoding.Default byte of its
            // upper-case form, so "a" gives 65; unlisted names longer than one character return 0.
            if (strKey.Length == 1 && iVal == 0)
            {
                iVal = Encoding.Default.GetBytes(strKey.ToUpper())[0];
            }

            return iVal;
        }//end getHotKeyValue

        #region 判断value是否匹配值类型--dataType;等于true表示匹配
        /// <summary>
        /// 判断value是否匹配值类型--dataType;等于true表示匹配
        /// </summary> 
        /// <param name="value"></param>
        /// <param name="dataType">1：float 2：int 3:uint</param>
        /// <returns></returns>
        public static bool bolFitData(object value, int dataType)
        {
            bool result = false;
            // null never matches; a dataType other than 1, 2 or 3 also returns false.
            if (value == null)
            {
                return result;
            }
            result = false;
            switch (dataType)
            {
                case 1:

                    // Type 1 accepts an optional sign, digits, a fraction and an exponent marked
                    // d, D, e or E, such as " -1.5e3 ". Every digit group is optional, so blank
                    // text also matches all three patterns.
                    Regex reg = new Regex(@"^\s*[+-]?\d*(\.\d*)?([dDeE]{1}[+-]?\d*)?\s*$");
                    result = reg.IsMatch(value.ToString());
                    break;
                case 2:
                    // Type 2 allows a sign and type 3 does not, so "-3" fits 2 but not 3.
                    Regex reg2 = new Regex(@"^\s*[+-]?\d*\s*$");
                    result = reg2.IsMatch(value.ToString());
                    break;
                case 3:
                    Regex reg3 = new Regex(@"^\s*\d*\s*$");
                    result = reg3.IsMatch(value.ToString());
                    break;
            }

            return result;
        }
        #endregion

        #region 对配置文件进行预处理，解决XML配置文件不完整时，判断是否存在特殊符号。

        /// <summary>
        /// 对配置文件进行预处理，解决XML配置文件不完整时，判断是否存在特殊符号。
        /// </summary>
        /// <param name="xmlfile">原始XML配置文件</param>
        /// <returns>返回一个处理结果的新的文件</returns>
        public static string TempXmlFile(string xmlfile)
        {
            // Returns an empty string when the file is missing or any read or write fails; callers
            // test for that.
            string newxmlfile = "";
            if (File.Exists(xmlfile))
            {
                try
                {
                    string[] words = File.ReadAllLines(xmlfile);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < words.Length; i++)
                    {
                        // Indentation or any other text before the first '<' on a line is removed;
                        // a line without '<' is kept as it is.
                        int startIndex = words[i].IndexOf("<");
                        if (startIndex > 0)
                        {
                            words[i] = words[i].Substring(startIndex);
                        }


                        //如果地址字符串中有“&”字符，如网址“www.microsoft.com?article=bi_msdn&name=zhangsan”，
                        //则用“&amp;”替换它。替换后的字符串为“www.microsoft.com?article=bi_msdn&amp;name=zhangsan”
                        //如果XML字符串中有“<”字符，可用“&lt;”都代替它。
                        //如果XML字符串中有“>”字符，可用“&gt;”都代替它。
                        //如果XML字符串中有“'”字符，可用“&apos;”都代替它。
                        //如果XML字符串中有“"”字符，可用“&quot;”都代替它。
                        int startindex = words[i].IndexOf(">");
                        int endindex = words[i].LastIndexOf("<");
                        // Escapes the text between the first '>' and the last '<' of a line, so
                        // "<a>x&y</a>" becomes "<a>x&amp;y</a>". A line holding a single tag has
                        // its last '<' before its first '>', so the length is not positive and the
                        // line is left unchanged.
                        if (startindex > 0 && (endindex - startindex - 1) > 0)
                        {
                            string strValue = words[i].Substring(startindex + 1, endindex - startindex - 1);
                            // "&"要最先替换，否则会把刚生成的"&lt;"、"&gt;"再转义一次
                            strValue = strValue.Replace("&", "&amp;")
                                .Replace("<", "&lt;")
                                .Replace(">", "&gt;")
                                .Replace("'", "&apos;")
                                .Replace("\"", "&quot;");
                            words[i] = words[i].Substring(0, startindex + 1) + strValue + words[i].Substring(endindex);
                        }
                        // Lines are appended without line breaks, so the rewritten document is a
                        // single line.
                        sb.Append(words[i]);
                    }
                    // Every call writes to the same temp.xml, so the returned file must be read
                    // before TempXmlFile is called again.
                    newxmlfile = strAppPath + "\\temp.xml";
                    File.WriteAllText(newxmlfile, sb.ToString(), Encoding.UTF8);
                }
                catch (Exception)
                {
                    newxmlfile = "";
                }
            }
            return newxmlfile;
        }
        #endregion

        public static bool bShowDialogResult(string TextMsg, int msgType)
        {
            bool mresult = false;
            // Both the caption and the message text are passed through LanguageC's message
            // section, so LanguageC must already exist.
            string caption = LanguageC.getResult("系统提示", "message");
            // msgType 0 shows information, 1 a warning and 2 an error, each returning false. 3
            // asks yes or no and returns true only for Yes. Any other value shows nothing and
            // returns false.
            switch (msgType)
            {
                case 0:
                    MessageBox.Show(LanguageC.getResult(TextMsg, "message"), caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                case 1:
                    MessageBox.Show(LanguageC.getResult(TextMsg, "message"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case 2:
                    MessageBox.Show(LanguageC.getResult(TextMsg, "message"), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case 3:
                    mresult = (MessageBox.Show(LanguageC.getResult(TextMsg, "message"), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
                    break;
            }
            return mresult;
        }
    }//end Common
    #endregion

    #region 定义下行指令类 DownCommand

    /// <summary>
    /// 下行指令队列
    /// </summary>
    public class DownCommand
    {
        /// <summary>
        /// 操作类型--0：用户 1：扫描 
        /// </summary>
        public byte iType { get; set; }
        /// <summary>
        /// 操作模式--0：用户 1：扫描
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 是否搜索(扫描)标志
        /// </summary>
        public bool bolSearch { get; set; }

        /// <summary>
        /// 指令位置索引
        /// </summary>
        public int cIndex { get; set; }

        /// <summary>
        /// 下行数据
        /// </summary>
        public byte[] data { get; set; }

        /// <summary>
        /// 其他指令索引
        /// </summary>
        public int oIndex { get; set; }

        /// <summary>
        /// 指令类型
        /// </summary>
        public byte cmdtype { get; set; }

        /// <summary>
        /// 延时
        /// </summary>
        public int delay { get; set; }

        /// <summary>
        ///  指令名称
        /// </summary>
        public string sName { get; set; }

        /// <summary>
        /// The byte argument is stored in the int Mode. oIndex starts at -1, outside any list
        /// index, and iType, cIndex and data keep their type defaults.
        /// </summary>
        public DownCommand(byte Mode)
        {
            this.oIndex = -1;
            this.delay = 0;
            this.Mode = Mode;
            this.bolSearch = false;
            this.cmdtype = 0;
            sName = "";
        }

    }//End DownCommand
    #endregion
}
