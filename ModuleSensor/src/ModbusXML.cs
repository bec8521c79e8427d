/*
 * Loads Modbus register settings from xml\Modbus.XML under Common.strAppPath when the object is
 * constructed. Under the "regstore" root, "FixedInstruction" entries become RegInfo commands in
 * commandArr and "showreg" entries become RegInfo registers in readRegArr; other sections are
 * ignored. Values accept decimal or "0x" hex, empty values keep the RegInfo defaults, and entries
 * without a non-negative addr are dropped. The first exception is recorded in strErr and stops the
 * remaining sections, keeping what was already added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ModuleSensor
{
    public class ModbusXML
    {
        /// <summary>
        /// Holds the "FixedInstruction" entries that ended with a non-negative addr, in file order.
        /// </summary>
        public List<RegInfo> commandArr { get; set; }
        /// <summary>
        /// Starts as 256 default RegInfo objects (addr -1 each); the loader in this class does not
        /// write into it.
        /// </summary>
        public RegInfo[] RegArr { get; set; }
        /// <summary>
        /// Holds the "showreg" entries that ended with a non-negative addr. rfun and wfun are
        /// stored only as text here, so rfuncId and wfuncId stay -1.
        /// </summary>
        public List<RegInfo> readRegArr { get; set; }
        /// <summary>
        /// Stays "" unless a section throws while loading; it then holds the prefixed message of
        /// the first failure.
        /// </summary>
        public string strErr { get; set; }

        public ModbusXML()
        {
            commandArr = new List<RegInfo>();
            readRegArr = new List<RegInfo>();
            RegArr = new RegInfo[256];
            strErr = "";
            for (int i = 0; i < RegArr.Length; i++)
            {
                RegArr[i] = new RegInfo();
            }
            // The bool result is dropped, so callers judge the outcome from strErr and the two
            // lists.
            bolLoadXMLFile();        
        }

        private bool bolLoadXMLFile()
        {
            bool bol = false;
            // Built with a backslash separator under Common.strAppPath; a missing file returns
            // false with strErr still "".
            string strFile = Common.strAppPath + "\\xml\\Modbus.XML";
            if (File.Exists(strFile))
            {
                // The document actually parsed is the path returned by Common.TempXmlFile; an
                // empty result shows a dialog and returns false.
                strFile = Common.TempXmlFile(strFile);
                if (strFile == string.Empty)
                {
                    Common.bShowDialogResult("无法加载配置文件！",2);
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                // Load sits outside the per-section try, so a malformed file throws from here
                // rather than setting strErr.
                doc.Load(strFile);
                // 去掉XML注释，下面逐个子节点按元素读取，注释会中断加载
                XmlNodeList comments = doc.SelectNodes("//comment()");
                for (int i = 0; i < comments.Count; i++)
                    comments[i].ParentNode.RemoveChild(comments[i]);

                // Matches only a root element named exactly "regstore".
                XmlNode node = doc.SelectSingleNode("regstore");
                XmlNodeList nodeList = node.ChildNodes;
                XmlElement xe;

                string strAttribName = "";
                string strAttribValue = "";
                
                
                // The try covers one section at a time, but its catch breaks out of this loop, so
                // one bad value also skips every later section.
                foreach (XmlNode nodeRoot in nodeList)
                {
                    try
                    {
                        // Comments were removed after loading, so every child of the root is an
                        // element here.
                        xe = (XmlElement)nodeRoot;
                        // Sections may repeat, and each one appends to the same list.
                        switch (nodeRoot.Name)
                        {
                            case "FixedInstruction":    //固定指令
                                {
                                    foreach (XmlNode nodeA in nodeRoot.ChildNodes)
                                    {
                                        // Each child is one command whose own children are
                                        // tag/value pairs copied into a fresh RegInfo that starts
                                        // with addr -1 and size 2.
                                        xe = (XmlElement)nodeA;

                                        RegInfo reg = new RegInfo();
                                        for (int i = 0; i < xe.ChildNodes.Count; i++)
                                        {
                                            strAttribName = xe.ChildNodes[i].Name;
                                            // xe[...] returns the first child element with this
                                            // name, so a repeated tag reads the first one's text
                                            // each time.
                                            strAttribValue = xe[strAttribName].InnerText.Trim();
                                            strAttribValue = strAttribValue.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();

                                            // Values that are empty after trimming and decoding
                                            // keep the RegInfo default.
                                            if (strAttribValue != string.Empty)
                                            {
                                                switch (strAttribName)
                                                {
                                                    case "name":
                                                        reg.name = strAttribValue;
                                                        break;
                                                    case "hotkey":
                                                        reg.hotkey = Common.getHotKeyValue(strAttribValue);
                                                        break;
                                                    case "addr":
                                                        // For example, "0x10" takes the hex branch and
                                                        // Convert.ToInt32(..., 16) gives 16, while "16" goes
                                                        // through int.Parse and also gives 16; other text
                                                        // throws and ends loading.
                                                        reg.addr = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                        break;
                                                    case "size":
                                                        // Byte fields overflow above 255, so "300" or
                                                        // "0x1FF" throws and ends loading through the catch.
                                                        reg.size = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;
                                                    case "read":
                                                        reg.read = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;
                                                    case "write":
                                                        reg.write = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;
                                                    case "wcontrol":
                                                        reg.wcontrol = strAttribValue;
                                                        break;
                                                    case "wvalue":
                                                        reg.wvalue = strAttribValue;
                                                        break;

                                                    case "rfun":
                                                        reg.rfun = strAttribValue;
                                                        break;
                                                    case "wfun":
                                                        reg.wfun = strAttribValue;
                                                        break;

                                                    case "autoexe":
                                                        reg.autoexe = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;

                                                    case "wothercmd":
                                                        {
                                                            // Each child element of "wothercmd" becomes one
                                                            // RegOtherInfo, and its children are read by
                                                            // position rather than by name lookup.
                                                            foreach (XmlNode nodes in xe.ChildNodes[i].ChildNodes)
                                                            {
                                                                XmlElement xes = (XmlElement)nodes;
                                                                RegOtherInfo wcfun = new RegOtherInfo();
                                                                for (int j = 0; j < xes.ChildNodes.Count; j++)
                                                                {
                                                                    strAttribName = xes.ChildNodes[j].Name;
                                                                    // strAttribName is reused here, but the outer loop
                                                                    // reassigns it before its next tag, so the overwrite
                                                                    // does not carry over.
                                                                    strAttribValue = xes.ChildNodes[j].InnerText.Trim();
                                                                    strAttribValue = strAttribValue.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                                                    // Prints the raw InnerText, before trimming and
                                                                    // entity replacement.
                                                                    Console.WriteLine(strAttribName + "=" + xes.ChildNodes[j].InnerText);

                                                                    if (strAttribValue != string.Empty)
                                                                    {
                                                                        switch (strAttribName)
                                                                        {
                                                                            case "name":
                                                                                wcfun.name = strAttribValue;
                                                                                break;
                                                                            case "addr":
                                                                                wcfun.addr = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                                                break;
                                                                            case "delay":
                                                                                wcfun.delay = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                                                break;
                                                                            case "value":
                                                                                wcfun.value = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                                                break;
                                                                        }
                                                                    }
                                                                }
                                                                // Sub-commands with a missing or negative addr are
                                                                // dropped.
                                                                if (wcfun.addr >= 0)
                                                                {
                                                                    reg.wothercmdArr.Add(wcfun);
                                                                }
                                                            }
                                                            break;
                                                        }

                                                }
                                            }
                                        }

                                        // Entries whose addr is missing or negative are discarded
                                        // together with their sub-commands.
                                        if (reg.addr >= 0)
                                        {
                                            // Example: a wvalue of "0x10" gives a defvalue of 16
                                            // and "2.5" gives 2.5; double.Parse follows the
                                            // current culture's decimal separator.
                                            if (reg.wcontrol=="按钮")
                                            {
                                                // A "按钮" entry needs a numeric wvalue. Hex values
                                                // must fit in UInt16, and an empty wvalue throws.
                                                reg.defvalue = reg.wvalue.ToLower().StartsWith("0x") ? System.Convert.ToUInt16(reg.wvalue, 16) : double.Parse(reg.wvalue);
                                            }
                                            // Only entries that reach this point are kept, so a
                                            // throw earlier in the same entry loses the whole
                                            // entry.
                                            commandArr.Add(reg);
                                        }
                                    }
                                    break;
                                }
                            case "showreg":
                                {
                                    // Only name, addr, rfun, wfun, size, show and describe are
                                    // recognised here; other tags are ignored.
                                    foreach (XmlNode nodeA in nodeRoot.ChildNodes)
                                    {
                                        xe = (XmlElement)nodeA;

                                        RegInfo reg = new RegInfo();
                                        for (int i = 0; i < xe.ChildNodes.Count; i++)
                                        {
                                            strAttribName = xe.ChildNodes[i].Name;
                                            strAttribValue = xe[strAttribName].InnerText.Trim();
                                            strAttribValue = strAttribValue.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();

                                            if (strAttribValue != string.Empty)
                                            {
                                                switch (strAttribName)
                                                {
                                                    case "name":
                                                        reg.name = strAttribValue;
                                                        break;
                                                    case "addr":
                                                        reg.addr = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                        break;
                                                    case "rfun":
                                                        reg.rfun = strAttribValue;
                                                        break;
                                                    case "wfun":
                                                        reg.wfun = strAttribValue;
                                                        break;
                                                    case "size":
                                                        reg.size = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;
                                                    case "show":
                                                        reg.show = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToByte(strAttribValue, 16) : byte.Parse(strAttribValue);
                                                        break;
                                                    case "describe":
                                                        reg.describe = strAttribValue;
                                                        break;
                                                }
                                            }
                                        }

                                        // Registers with a missing or negative addr are not kept.
                                        if (reg.addr >= 0)
                                        {
                                             readRegArr.Add(reg);
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Entries added by earlier sections stay in the lists; the break skips all
                        // remaining sections.
                        strErr = "配置文件加载异常：" + ex.Message;
                        break;
                    }
                }
                doc = null;
                // True when no section threw, even if both lists are empty.
                bol = strErr == string.Empty; ;
            }
            return bol;
        }


    }
}
