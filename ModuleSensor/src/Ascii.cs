/*
 * Builds the ASCII-protocol settings from xml\ASCII.XML under Common.strAppPath while an AsciiXML
 * is being constructed. The constructor sets defaults, calls bolLoadXMLFile, then turns the hex
 * end-symbol text into bytes. The loader rewrites the file through Common.TempXmlFile and strips
 * its comments. It then walks the children of the regstore root: the modular section fills scalar
 * settings, FixedInstruction fills commandInfo entries (each with optional wothercmd follow-ups),
 * and showdata fills columninfo entries. Command text is encoded into byte arrays at load time. A
 * failure inside a section stops loading and is recorded in strErr rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

namespace ModuleSensor
{
    /// <summary>
    /// Holds every setting read from the ASCII configuration, plus runtime fields (rawData,
    /// updateTime, bolUpdate, records) that are only initialised here; all loading happens inside
    /// the constructor.
    /// </summary>
    public class AsciiXML
    {
        #region 属性

        /// <summary>
        /// 变量、数值分隔符
        /// </summary>
        public string namesplit { get; set; }
        /// <summary>
        /// 多数值之间的分隔符
        /// </summary>
        public string datasplit { get; set; }
        /// <summary>
        /// 返回数据结束符
        /// </summary>
        public string endsymbol { get; set; }
        /// <summary>
        /// 转换结束符转换为字节流数据
        /// </summary>
        public List<byte> endsymbolArr { get; set; }
        /// <summary>
        /// 指令列数
        /// </summary>
        public int RColCount { get; set; }
        /// <summary>
        /// 形成的指令变量数组
        /// </summary>
        public List<columninfo> columnArr { get; set; }
        /// <summary>
        /// 快捷键指令数组
        /// </summary>
        public List<commandInfo> commandArr { get; set; }
        /// <summary>
        /// 主窗口大小
        /// </summary>
        public Size mainformsize { get; set; }
        /// <summary>
        /// 主窗口标题
        /// </summary>
        public String mainformtitle { get; set; }
        /// <summary>
        /// 接收到的原始数据
        /// </summary>
        public String rawData { get; set; }
        /// <summary>
        /// 接收到原始数据的时间
        /// </summary>
        public DateTime updateTime { get; set; }
        /// <summary>
        /// 数据是否传递给相应的窗体进行界面更新
        /// </summary>
        public bool bolUpdate { get; set; }
        /// <summary>
        /// 逻辑转换时的错误信息
        /// </summary>
        public string strErr { get; set; }
        /// <summary>
        /// 记录记录临时队列
        /// </summary>
        public ConcurrentQueue<string[]> records { get; set; }

        /// <summary>
        /// Acci使能
        /// </summary>
        public byte AcciEnabled { get; set; }
        /// <summary>
        /// Modbus介入使能
        /// </summary>
        public byte ModbusEnabled { get; set; }
        /// <summary>
        /// 高速流使能
        /// </summary>
        public byte HighSpeedEnabled { get; set; }
        #endregion

        /// <summary>
        /// Defaults must be set before bolLoadXMLFile runs, because the loader only overwrites a
        /// value when the file gives non-empty text for it; anything the file omits keeps these
        /// values.
        /// </summary>
        public AsciiXML()
        {

            this.namesplit = namesplit;
            this.datasplit = datasplit;
            this.endsymbol = endsymbol;
            endsymbolArr = new List<byte>();
            columnArr = new List<columninfo>();
            commandArr = new List<commandInfo>();
            this.bolUpdate = false;
            this.strErr = "";
            // Separators and end symbol start empty; the loader later replaces an empty datasplit
            // with two spaces, while namesplit and endsymbol stay empty if the file has none.
            namesplit = "";
            datasplit = "";
            rawData = "";
            endsymbol = "";
            // Default column count, replaced by a RColCount value in the modular section when one
            // is present.
            this.RColCount = 3;
            records = new ConcurrentQueue<string[]>();
            mainformsize = new Size(0, 0);
            mainformtitle = "";
            // All three protocol switches default to 1 and change only through explicit
            // AcciEnabled, ModbusEnabled or HighSpeedEnabled values in the file.
            AcciEnabled = 1;
            ModbusEnabled = 1;
            HighSpeedEnabled = 1;

            // The return value is ignored; a failed or partial load shows only through strErr and
            // through which lists and fields were filled.
            bolLoadXMLFile();

            // Runs after loading because endsymbol comes from the file. For the text "0x0D 0x0A",
            // lower-casing and dropping "0x" and the spaces gives "0d0a", which yields the bytes
            // 0x0D and 0x0A.
            if (endsymbol != string.Empty)
            {
                string strValue = endsymbol.ToLower().Replace("0x", "").Replace(" ", "");
                // Text with an odd number of hex digits is skipped entirely, leaving endsymbolArr
                // empty rather than converting a partial pair.
                if (strValue.Length % 2 == 0)
                {
                    for (int i = 0; i < strValue.Length; i += 2)
                    {
                        endsymbolArr.Add(Convert.ToByte(strValue.Substring(i, 2), 16));
                    }
                }
            }

        }

        /// <summary>
        /// 加载ASCII的XML配置文件
        /// </summary>
        /// <returns></returns>
        private bool bolLoadXMLFile()
        {
            // Stays false when the file does not exist, so in that case the caller sees failure
            // without any dialog.
            bool bResult = false;
            //Ascii 协议XML路径
            string strXmlPath = Common.strAppPath + "\\xml\\ASCII.XML";
            if (File.Exists(strXmlPath))
            { 
                //对原始的XML文件进行处理之后赋予一个新的路径
                strXmlPath = Common.TempXmlFile(strXmlPath);
                // TempXmlFile returns an empty string when it cannot read or rewrite the file; a
                // dialog is shown and nothing is loaded.
                if (strXmlPath == string.Empty)
                {
                    Common.bShowDialogResult("无法加载配置文件！", 2);
                    return false;
                }
                XmlDocument xmlDoc = new XmlDocument();
                // The escaped temp copy is loaded, not the original file; a parse error here is
                // outside the per-section try block and propagates out of the constructor.
                xmlDoc.Load(strXmlPath);
                // 去掉XML注释，下面逐个子节点按元素读取，注释会中断加载
                XmlNodeList comments = xmlDoc.SelectNodes("//comment()");
                for (int i = 0; i < comments.Count; i++)
                    comments[i].ParentNode.RemoveChild(comments[i]);
                // Only the children of a root element named regstore are read.
                XmlNode root = xmlDoc.SelectSingleNode("regstore");
                XmlNodeList xmllist = root.ChildNodes;
                XmlElement xe;
                string name = "";
                string strVal ="";
                // Scratch buffer shared by every command and follow-up command; it is cleared
                // before each encoding and copied out with ToArray, so one entry's bytes never
                // carry into the next.
                List<byte> dataArr = new List<byte>();
                string strorgval = "";

                // Sections are handled by element name in file order. Unknown names are ignored,
                // and a repeated FixedInstruction or showdata section appends further commands or
                // columns.
                foreach (XmlNode xn in xmllist)
                {
                    try
                    {
                        // Every child of regstore must be an element. Comments were removed after
                        // loading, so only elements are left here.
                        xe = (XmlElement)xn;
                        //上位机窗体结构
                        switch (xn.Name)
                        {
                            //模块相关信息
                            case "modular":
                                // xe[name] returns the first child element with that name, so a
                                // tag repeated inside modular reads the first occurrence's text
                                // each time.
                                for (int i = 0; i < xe.ChildNodes.Count; i++)
                                {
                                    name = xe.ChildNodes[i].Name;
                                    strVal = xe[name].InnerText.Trim();
                                    // TempXmlFile escapes the text and the XML parser removes
                                    // that layer; this chain then decodes entities written in the
                                    // file itself. So "a<b" and "a&lt;b" in the file both arrive
                                    // here as "a<b".
                                    strVal = strVal.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                    // Blank values are skipped, which keeps the constructor's
                                    // default for any setting left empty in the file.
                                    if (strVal != string.Empty)
                                    {
                                        switch (name)
                                        {
                                            case "namesplit":
                                                namesplit=strVal;
                                                break;
                                            case "datasplit":
                                                datasplit = strVal;
                                                break;
                                            case "endsymbol":
                                                endsymbol = strVal;
                                                break;
                                            case "mainformtitle":
                                                mainformtitle = strVal;
                                                break;

                                            case "mainformsize":
                                                // Expects "width,height"; for example "800,600"
                                                // gives Size(800, 600). Any other number of
                                                // comma-separated parts leaves the size unchanged,
                                                // and non-numeric parts throw into the catch below.
                                                string[] arrsize = strVal.Split(',');
                                                if (arrsize.Length == 2)
                                                {
                                                    mainformsize = new Size(int.Parse(arrsize[0].Trim()), int.Parse(arrsize[1].Trim()));
                                                }
                                                break;
                                            //载入列数
                                            case "RColCount":
                                                // int.Parse here and the byte.Parse calls below
                                                // throw on non-numeric text (or a byte value above
                                                // 255), which ends loading through the catch and
                                                // records the message in strErr.
                                                RColCount = int.Parse(strVal);
                                                break;

                                            case "AcciEnabled":
                                                AcciEnabled = byte.Parse(strVal);
                                                break;
                                            case "ModbusEnabled":
                                                ModbusEnabled = byte.Parse(strVal);
                                                break;

                                            case "HighSpeedEnabled":
                                                HighSpeedEnabled = byte.Parse(strVal);
                                                break;
                                        }
                                    }
                                }
                                break;

                                #region 快捷键配置
                            case "FixedInstruction":
                                // Each child of FixedInstruction describes one command. Its
                                // children are read as fields, and a nested wothercmd element
                                // holds that command's follow-up commands.
                                foreach (XmlNode xnCommand in xn.ChildNodes)
                                {
                                    xe = (XmlElement)xnCommand;
                                    commandInfo comInfoTemp = new commandInfo();
                                    //循环读取配置的快捷键配置信息
                                    for (int i = 0; i < xe.ChildNodes.Count; i++)
                                    {
                                        name = xe.ChildNodes[i].Name;
                                        strVal = xe[name].InnerText.Trim();
                                        strVal = strVal.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                        if (strVal != string.Empty)
                                        {
                                            switch (name)
                                            {
                                                case "name":
                                                    comInfoTemp.name = strVal;
                                                    break;
                                                case "hotkey":
                                                    // Stores the key code from Common.getHotKeyValue;
                                                    // for example "F5" becomes 116, and a single letter
                                                    // such as "a" becomes 65.
                                                    comInfoTemp.hotkey = Common.getHotKeyValue(strVal);
                                                    break;
                                                case "wdata":
                                                    comInfoTemp.wdata = strVal;
                                                    break;
                                                case "mode":
                                                    comInfoTemp.mode = byte.Parse(strVal);
                                                    break;
                                                case "linebreak":
                                                    comInfoTemp.linebreak = byte.Parse(strVal);
                                                    break;

                                                case "autoexe":
                                                    comInfoTemp.autoexe = byte.Parse(strVal);
                                                    break;

                                                case "autosearch":
                                                    comInfoTemp.autosearch = byte.Parse(strVal);
                                                    break;

                                                case "wothercmd":
                                                    // Each child of the wothercmd element is one
                                                    // follow-up command, whose own children give its
                                                    // name, wdata, delay, mode and linebreak.
                                                    foreach (XmlNode xnWcommand in xe.ChildNodes[i].ChildNodes)
                                                    {
                                                        XmlElement xeWcommand = (XmlElement)xnWcommand;
                                                        wothercmd wcmd = new wothercmd();
                                                        //循环读取其他指令配置信息
                                                        for (int j = 0; j < xeWcommand.ChildNodes.Count; j++)
                                                        {
                                                            name = xeWcommand.ChildNodes[j].Name;
                                                            // Values here are read from each child node by
                                                            // position rather than by name lookup, so every
                                                            // repeated tag is read in turn and the last one
                                                            // wins.
                                                            strVal = xeWcommand.ChildNodes[j].InnerText.Trim();
                                                            strVal = strVal.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                                            // Writes each raw field name and value to the
                                                            // console as a load trace.
                                                            Console.WriteLine(name + "=" + xeWcommand.ChildNodes[j].InnerText);
                                                            switch (name)
                                                            {
                                                                    
                                                                case "name":
                                                                    wcmd.name = strVal;
                                                                    break;
                                                                case "wdata":
                                                                    wcmd.wdata = strVal;
                                                                    break;

                                                                case "delay":
                                                                    // A "0x" prefix selects hexadecimal: "0x64" gives
                                                                    // 100, while "250" is read as decimal 250.
                                                                    wcmd.delay = strVal.ToLower().StartsWith("0x") ? Convert.ToInt32(strVal, 16) : int.Parse(strVal);
                                                                    break;

                                                                case "mode":
                                                                    wcmd.mode = byte.Parse(strVal);
                                                                    break;

                                                                case "linebreak":
                                                                    wcmd.linebreak = byte.Parse(strVal);
                                                                    break;


                                                            }
                                                        }

                                                        //添加信息至队列
                                                        if (wcmd.wdata != string.Empty)
                                                        {
                                                            // Follow-up commands without wdata are dropped; the
                                                            // others are encoded the same way as the parent
                                                            // command further below.
                                                            dataArr.Clear();
                                                            strorgval = wcmd.wdata;
                                                            // Mode 0 sends the text as Encoding.Default bytes;
                                                            // any other mode treats wdata as pairs of hex
                                                            // digits.
                                                            if (wcmd.mode == 0)
                                                            {
                                                                //必须采用这种方式，否则xml中的汉字将会出现乱码
                                                                dataArr.AddRange(Encoding.Default.GetBytes(strorgval));
                                                            }
                                                            else
                                                            {
                                                                // For example "0x01 0x03" becomes "01 03", then
                                                                // "0103", and then the bytes 0x01 and 0x03.
                                                                strorgval = strorgval.ToLower().Replace("0x", "").Replace(" ", "");
                                                                for (int j = 0; j < strorgval.Length; j += 2)
                                                                {
                                                                    dataArr.Add(Convert.ToByte(strorgval.Substring(j, 2), 16));
                                                                }
                                                            }
                                                            // A linebreak value of 1 appends a CR LF pair after
                                                            // the encoded data; any other value adds nothing.
                                                            if (wcmd.linebreak == 1)
                                                            {
                                                                dataArr.AddRange(Encoding.Default.GetBytes("\r\n"));
                                                            }
                                                            wcmd.data = dataArr.ToArray();
                                                            comInfoTemp.wothercmdArr.Add(wcmd);
                                                        }

                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    //添加信息至队列
                                    if (comInfoTemp.name != string.Empty && comInfoTemp.wdata != string.Empty)
                                    {
                                        // Reached only when the command has both a name and wdata;
                                        // otherwise the whole entry, including its hotkey and any
                                        // follow-ups, is discarded.
                                        dataArr.Clear();
                                        strorgval = comInfoTemp.wdata;
                                        // Same encoding rule as for follow-ups: mode 0 gives text
                                        // bytes, and any other mode gives hex pairs.
                                        if (comInfoTemp.mode == 0)
                                        {
                                            //必须采用这种方式，否则xml中的汉字将会出现乱码
                                            dataArr.AddRange(Encoding.Default.GetBytes(strorgval));
                                        }
                                        else
                                        {
                                            strorgval = strorgval.ToLower().Replace("0x", "").Replace(" ", "");
                                            for (int i = 0; i < strorgval.Length; i += 2)
                                            {
                                                dataArr.Add(Convert.ToByte(strorgval.Substring(i, 2), 16));
                                            }
                                        }
                                        if (comInfoTemp.linebreak == 1)
                                        {
                                            dataArr.AddRange(Encoding.Default.GetBytes("\r\n"));
                                        }
                                        // data is built once, at load time, from wdata, mode and
                                        // linebreak.
                                        comInfoTemp.data = dataArr.ToArray();
                                        this.commandArr.Add(comInfoTemp);
                                    }

                                }
                                break;
                            #endregion

                                #region 配置 数据显示内容
                            case "showdata":
                                // Each child of showdata defines one display column; its name
                                // child becomes columninfo.name and its fun child becomes rfun.
                                foreach (XmlNode xnShowData in xn.ChildNodes)
                                {
                                    xe = (XmlElement)xnShowData;
                                    columninfo colinfoTemp = new columninfo();
                                    for (int i = 0; i < xe.ChildNodes.Count; i++)
                                    {
                                        name = xe.ChildNodes[i].Name;
                                        strVal = xe[name].InnerText.Trim();
                                        strVal = strVal.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                        if (strVal != string.Empty)
                                        {
                                            switch (name)
                                            {
                                                case "name":
                                                    colinfoTemp.name = strVal;
                                                    break;
                                                case "fun":
                                                    colinfoTemp.rfun = strVal;
                                                    break;
                                            }
                                        }
                                    }
                                    // Columns without a name are dropped; the remaining ones keep
                                    // the order they have in the file.
                                    if (colinfoTemp.name != string.Empty)
                                    {
                                        columnArr.Add(colinfoTemp);
                                    }
                                }
                                break;
                            #endregion
                        }


                        // Runs after each section, so an empty datasplit becomes two spaces even
                        // when the file never sets it, as long as regstore has at least one child
                        // that loads without error.
                        if (this.datasplit == string.Empty)
                        {
                            this.datasplit = "  ";
                        }
                    }
                    catch (Exception e)
                    {
                        // The first failure in any section stops processing of all later sections;
                        // entries already added stay in their lists.
                        this.strErr = "配置文件加载异常：" + e.Message;
                        break;
                    }

                }
                xmlDoc = null;
                // Success means only that at least one display column was loaded; settings and
                // commands may have loaded even when this is false.
                bResult = (this.columnArr.Count > 0);
            }
            return bResult;


        }//	loadXMLFile
 
    }

    #region 定义列信息类 columninfo

    /// <summary>
    /// One display column. wfun and value start empty and irow and icol start at zero; the loader
    /// fills only name and rfun.
    /// </summary>
    public class columninfo
    {
        /// <summary>
        /// 对应表格列名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 读指令
        /// </summary>
        public string rfun { get; set; }
        /// <summary>
        /// 写指令
        /// </summary>
        public string wfun { get; set; }
        /// <summary>
        /// 如果没有设置读指令，则通过获得接收的数组数据赋值
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 表格对应行号
        /// </summary>
        public int irow { get; set; }
        /// <summary>
        /// 表格对应列号
        /// </summary>
        public int icol { get; set; }

        /// <summary>
        /// Strings start empty so that the loader's emptiness checks work without null tests.
        /// </summary>
        public columninfo()
        {
            this.name = "";
            this.rfun = "";
            this.wfun = "";
            value = "";
        }


    }//	end columninfo

    #endregion

    #region 定义快捷命令信息类 commandInfo
    /// <summary>
    /// One configured command, with its encoding options, its encoded bytes and its follow-up
    /// commands.
    /// </summary>
    public class commandInfo
    {
        /// <summary>
        /// 快捷键名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 快捷键
        /// </summary>
        public int hotkey { get; set; }
        /// <summary>
        /// 数据内容
        /// </summary>
        public string wdata { get; set; }
        /// <summary>
        /// 按照模式进行数据内容转换赋值
        /// </summary>
        public byte[] data { get; set; }
        /// <summary>
        /// 数据内容模式--0：字符模式 1：数字模式
        /// </summary>
        public byte mode { get; set; }
        /// <summary>
        /// 数据内容是否换行--0：不换行 1：换行
        /// </summary>
        public byte linebreak { get; set; }
        /// <summary>
        /// 扫描设备--1：扫描
        /// </summary>
        public byte autoexe { get; set; }
        /// <summary>
        /// 搜索设备--1：扫描
        /// </summary>
        public byte autosearch { get; set; }
        /// <summary>
        /// 其他指令
        /// </summary>
        public List<wothercmd> wothercmdArr { get; set; }

        /// <summary>
        /// Left null by the constructor and not assigned by the loader.
        /// </summary>
        public Label cmdlabel { get; set; }


        /// <summary>
        /// hotkey stays 0 and data stays null until the loader sets them; wothercmdArr starts empty
        /// so follow-ups can be appended directly.
        /// </summary>
        public commandInfo()
        {
            this.wothercmdArr = new List<wothercmd>();
            this.autoexe = 0;
            this.name = "";
            this.wdata = "";
            this.mode = 0;
            this.linebreak = 0;
            this.autosearch = 0;
        }


    }//	end commandInfo

    /// <summary>
    /// One follow-up command attached to a commandInfo; mode and linebreak default to 0, so a
    /// follow-up without them is encoded as plain text without CR LF.
    /// </summary>
    public class wothercmd
    {
        /// <summary>
        /// 其他指令--名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 其他指令--数据内容
        /// </summary>
        public string wdata { get; set; }
        /// <summary>
        /// 其他指令--数据内容模式--0：字符模式 1：数字模式
        /// </summary>
        public byte mode { get; set; }
        /// <summary>
        /// 其他指令--数据内容是否换行--0：不换行 1：换行
        /// </summary>
        public byte linebreak { get; set; }
        /// <summary>
        /// 按照模式进行数据内容转换赋值
        /// </summary>
        public byte[] data { get; set; }
        /// <summary>
        /// 延时指令
        /// </summary>
        public int delay { get; set; }

        /// <summary>
        /// data stays null unless the loader encodes a non-empty wdata.
        /// </summary>
        public wothercmd()
        {
            this.wdata = "";
            this.name = "";
            this.delay = 0;
        }

    }//	End WOtherCmd
    #endregion
}
