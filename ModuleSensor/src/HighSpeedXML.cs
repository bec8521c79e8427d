/*
 * Builds the high-speed protocol settings by reading xml\HighSpeed.XML under Common.strAppPath
 * once, from the constructor. The loader walks the children of the "regstore" root element as
 * sections. "modular" sets the split strings, the end-symbol text and RColCount. Each
 * "FixedInstruction" entry becomes a RegInfo command in commandArr. Each "showreg" entry becomes a
 * RegInfo column in columnArr, with its rfun/wfun registered through Common.JavaExe.addFunc. The
 * constructor then turns the end-symbol text into bytes. The first exception in any section is
 * recorded in strErr and stops the remaining sections, keeping whatever was already added.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;

namespace ModuleSensor
{
    public class HighSpeedXML
    {
        public byte DeviceId { get; set; }
        /// <summary>
        /// Starts at -1 in the constructor, and nothing in this class assigns it afterwards.
        /// </summary>
        public short speed { get; set; }

        public string namesplit { get; set; }
        public string datasplit { get; set; }
        public string endsymbol { get; set; }
        /// <summary>
        /// Filled only by the constructor after loading; stays empty when endsymbol is empty or has
        /// an odd number of hex digits.
        /// </summary>
        public List<byte> endsymbolArr { get; set; }
        /// <summary>
        /// Defaults to 3 and changes only if "modular" has a non-empty RColCount tag, which is
        /// parsed with int.Parse, so only decimal text is accepted here.
        /// </summary>
        public int RColCount { get; set; }

        /// <summary>
        /// Holds the "showreg" entries that ended with a non-negative addr, in file order.
        /// </summary>
        public List<RegInfo> columnArr { get; set; }
        /// <summary>
        /// Starts as 256 default RegInfo objects (addr -1 each); the loader in this class does not
        /// write into it.
        /// </summary>
        public RegInfo[] RegArr { get; set; }
        /// <summary>
        /// Holds the "FixedInstruction" entries that ended with a non-negative addr, in file order.
        /// </summary>
        public List<RegInfo> commandArr { get; set; }

        public string rawData { get; set; }

        public DateTime updateTime { get; set; }

        public bool bolUpdate { get; set; }

        /// <summary>
        /// Stays "" unless a section throws while loading; it then holds the prefixed exception
        /// message of the first failure.
        /// </summary>
        public string strErr { get; set; }

        public ConcurrentQueue<byte[]> records { get; set; }
        
        public HighSpeedXML()
        {
            endsymbolArr = new List<byte>();
            columnArr = new List<RegInfo>();
            commandArr = new List<RegInfo>();
            bolUpdate = false;
            strErr = "";

            namesplit = "";
            datasplit = "";
            rawData = "";
            endsymbol = "";
            RColCount = 3;
            DeviceId = 0;
            speed = -1;
            records = new ConcurrentQueue<byte[]>();

            RegArr = new RegInfo[256];
            for (int i = 0; i < RegArr.Length; i++)
            {
                RegArr[i] = new RegInfo();
            }


            // Loading must run before the end-symbol conversion below, because endsymbol is only
            // set from the file's "modular" section; the bool result is not checked here, so
            // callers judge success from strErr and the lists.
            bolLoadXMLFile();
            if (endsymbol != string.Empty)
            {
                // Example: "0x0D 0x0A" lowercases to "0x0d 0x0a", drops the "0x" prefixes to "0d
                // 0a", then the space to "0d0a"; the loop below then adds the bytes 0x0D and 0x0A.
                string symbol = endsymbol.ToLower().Replace("0x", "").Replace(" ", "");
                // An odd digit count such as "0d0" leaves endsymbolArr empty rather than parsing
                // part of it; a non-hex pair such as "zz" makes Convert.ToByte throw out of the
                // constructor.
                if (symbol.Length % 2 == 0)
                {
                    for (int i = 0; i < symbol.Length; i += 2)
                    {
                        endsymbolArr.Add(System.Convert.ToByte(symbol.Substring(i, 2), 16));
                    }
                }
            }
        }

        private bool bolLoadXMLFile()
        {
            bool bol = false;
            // Built with a backslash separator under Common.strAppPath; if the file does not
            // exist, the method returns false with every list empty and strErr unchanged.
            string strFile = Common.strAppPath + "\\xml\\HighSpeed.XML";
            if (File.Exists(strFile))
            {
                // The document actually parsed is the path returned by Common.TempXmlFile; an
                // empty result shows a dialog and returns false before anything is read.
                strFile = Common.TempXmlFile(strFile);
                if (strFile == string.Empty)
                {
                    Common.bShowDialogResult("无法加载配置文件！",2);
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                // Load sits outside the per-section try below, so a malformed file throws from
                // here rather than being stored in strErr.
                doc.Load(strFile);
                // 去掉XML注释，下面逐个子节点按元素读取，注释会中断加载
                XmlNodeList comments = doc.SelectNodes("//comment()");
                for (int i = 0; i < comments.Count; i++)
                    comments[i].ParentNode.RemoveChild(comments[i]);

                // A relative XPath from the document node, so it matches only a root element named
                // exactly "regstore".
                XmlNode node = doc.SelectSingleNode("regstore");
                XmlNodeList nodeList = node.ChildNodes;
                XmlElement xe;


               
                string strAttribName = "";
                string strAttribValue = "";
              
                // Each direct child of the root is one section, and section names the switch does
                // not know are ignored. The try covers one section at a time, but its catch breaks
                // out of this loop, so one bad value also skips every later section.
                foreach (XmlNode nodeRoot in nodeList)
                {
                    try
                    {
                        // Every direct child of the root is cast to XmlElement. Comments were
                        // removed after loading, so only elements are left.
                        xe = (XmlElement)nodeRoot;

                        // Sections can repeat; each "FixedInstruction" or "showreg" section
                        // appends to the same list, and a later "modular" overwrites earlier
                        // values.
                        switch (nodeRoot.Name)
                        {
                            case "modular":
                                {
                                    // Each child is looked up again by name through xe[...], which
                                    // returns the first child element with that name, so a
                                    // repeated tag reads the first one's text each time.
                                    for (int i = 0; i < xe.ChildNodes.Count; i++)
                                    {
                                        strAttribName = xe.ChildNodes[i].Name;
                                        strAttribValue = xe[strAttribName].InnerText.Trim();
                                        // Entity text is decoded a second time, so a value written
                                        // as "&amp;lt;" in the file ends up as "<".
                                        strAttribValue = strAttribValue.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "'").Replace("&quot;", "\"").Trim();
                                        
                                        // Values that are empty after trimming and decoding are
                                        // skipped, so the field keeps its constructor default.
                                        if (strAttribValue != string.Empty)
                                        {
                                            switch (strAttribName)
                                            {
                                                case "namesplit":
                                                    namesplit = strAttribValue;
                                                    break;

                                                case "datasplit":
                                                    datasplit = strAttribValue;
                                                    break;

                                                case "endsymbol":
                                                    endsymbol = strAttribValue;
                                                    break;

                                                // Text such as "abc" or "0x3" makes int.Parse throw,
                                                // which ends loading through the catch at the bottom
                                                // of the loop.
                                                case "RColCount":
                                                    RColCount = int.Parse(strAttribValue);
                                                    break;

                                            }
                                        }
                                    }

                                    break;
                                }
                            // Each child of this section is one command, and its own children are
                            // tag/value pairs copied into a new RegInfo; tag names the switch does
                            // not know are ignored.
                            case "FixedInstruction":    //固定指令
                                {
                                    foreach (XmlNode nodeA in nodeRoot.ChildNodes)
                                    {
                                        xe = (XmlElement)nodeA;

                                        // A fresh RegInfo per entry starts with addr -1, size 2
                                        // and empty strings, so any tag that is left out keeps
                                        // those defaults.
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
                                                    case "hotkey":
                                                        reg.hotkey = Common.getHotKeyValue(strAttribValue);
                                                        break;
                                                    case "addr":
                                                        // Numbers accept decimal or a "0x" prefix, and the
                                                        // check is case-insensitive through ToLower. For
                                                        // example, "0x10" takes the hex branch and
                                                        // Convert.ToInt32(..., 16) gives 16, while "16" goes
                                                        // through int.Parse and also gives 16.
                                                        reg.addr = strAttribValue.ToLower().StartsWith("0x") ? System.Convert.ToInt32(strAttribValue, 16) : int.Parse(strAttribValue);
                                                        break;
                                                    case "size":
                                                        // size, read, write and autoexe are bytes, so a
                                                        // value above 255 such as "300" or "0x1FF" throws an
                                                        // OverflowException and ends loading through the
                                                        // catch.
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
                                                            // RegOtherInfo, and its own children supply name,
                                                            // addr, delay and value; these are read by position
                                                            // rather than by the xe[...] name lookup used above.
                                                            foreach (XmlNode nodes in xe.ChildNodes[i].ChildNodes)
                                                            {
                                                                XmlElement xes = (XmlElement)nodes;
                                                                RegOtherInfo wcfun = new RegOtherInfo();
                                                                for (int j = 0; j < xes.ChildNodes.Count; j++)
                                                                {
                                                                    strAttribName = xes.ChildNodes[j].Name;
                                                                    // strAttribName is reused here, but the outer loop
                                                                    // reassigns it from xe.ChildNodes[i] on its next
                                                                    // pass, so the overwrite does not carry over to the
                                                                    // next tag.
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
                                                                // Sub-commands whose addr is missing or negative
                                                                // keep -1 and are dropped; the rest keep their file
                                                                // order.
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

                                        // An entry whose addr is missing, empty or negative is not
                                        // added, and any sub-commands parsed into it are dropped
                                        // with it.
                                        if (reg.addr >= 0)
                                        {
                                            // For the "按钮" control, wvalue becomes the default
                                            // value. A hex wvalue must fit in UInt16, and an empty
                                            // wvalue throws in double.Parse.
                                            if (reg.wcontrol == "按钮")
                                            {
                                                // Example: a wvalue of "0x10" gives a defvalue of
                                                // 16, and "2.5" gives 2.5; double.Parse uses the
                                                // current culture's decimal separator, and a failure
                                                // here ends loading through the catch.
                                                reg.defvalue = reg.wvalue.ToLower().StartsWith("0x") ? System.Convert.ToUInt16(reg.wvalue, 16) : double.Parse(reg.wvalue);
                                            }
                                            commandArr.Add(reg);
                                        }
                                    }
                                    break;
                                }
                            // Entries here go through the same tag loop as commands, but only
                            // name, addr, rfun, wfun, size, show and describe are recognised.
                            case "showreg":
                                {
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
                                        if (reg.addr >= 0)
                                        {
                                            // The entry is added before its function ids are set;
                                            // the list holds the same object, so the ids assigned
                                            // below are visible through columnArr.
                                            columnArr.Add(reg);

                                            // Common.JavaExe.addFunc is called once for each
                                            // non-empty rfun and once for each non-empty wfun;
                                            // otherwise rfuncId and wfuncId stay at the RegInfo
                                            // default of -1.
                                            if (reg.rfun != string.Empty)
                                            {
                                                reg.rfuncId = Common.JavaExe.addFunc(reg.rfun);
                                            }

                                            if (reg.wfun != string.Empty)
                                            {
                                                reg.wfuncId = Common.JavaExe.addFunc(reg.wfun);
                                            }

                                        }
                                    }
                                    break;
                                }
                        }
                        // Runs after each section that finished without throwing. datasplit falls
                        // back to two spaces only if it is still empty at that point, and a later
                        // "modular" section with a datasplit value still replaces it.
                        if (datasplit == string.Empty)
                        {
                            datasplit = "  ";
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
                // Success means at least one "showreg" column was loaded. A file containing only
                // commands returns false, while an error that comes after two columns were loaded
                // still returns true with strErr set.
                bol = columnArr.Count > 0;
            }
            return bol;
        }


    }
}
