/*
 * Carries the settings for one register or command entry (RegInfo) and for one follow-up write
 * step (RegOtherInfo), as filled in by the XML loaders, with constructor defaults that mark values
 * as not set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ModuleSensor
{
    public class RegInfo
    {
        public string name { get; set; }
        public string describe { get; set; }
        public double value { get; set; }
        public string svalue { get; set; }
        public int hotkey { get; set; }
        public string rfun { get; set; }
        public string wfun { get; set; }
        public int rfuncId { get; set; }
        public int wfuncId { get; set; }
        public int addr { get; set; }
        public byte size { get; set; }
        public byte read { get; set; }
        public byte write { get; set; }
        public string wcontrol { get; set; }
        public string wvalue { get; set; }
        public byte autoexe { get; set; }
        public int irow { get; set; }
        public int icol { get; set; }
        public double defvalue { get; set; }

        public byte show { get; set; }
        public byte statu { get; set; }
        public Byte[] resultData { get; set; }
        public Label cmdlabel { get; set; }

        public List<RegOtherInfo> wothercmdArr { get; set; }
        
        public RegInfo()
        {
            name = "";
            value = 0;
            statu = 0;
            rfun = "";
            wfun = "";
            // -1 marks an unset address; the loaders drop any entry whose addr is still negative
            // after parsing.
            addr = -1;
            hotkey = 0;
            read = 0;
            write = 0;
            wcontrol = "";
            wvalue = "";
            autoexe = 0;
            defvalue = 0;
            // Used as the size whenever the XML gives none.
            size = 2;
            show = 0;
            describe="";
            wothercmdArr=new List<RegOtherInfo>();
            irow = 0;
            icol = 0;
            svalue="";
            // Both ids stay -1 unless a loader registers a non-empty rfun or wfun.
            rfuncId = -1;
            wfuncId = -1;
        }
    
    }

    public class RegOtherInfo
    {
        public string name { get; set; }
        public int addr { get; set; }
        public double value { get; set; }
        public int delay { get; set; }
        public byte size { get; set; }

        public RegOtherInfo()
        {
            name = "";
            // The same -1 marker as RegInfo.addr; the loaders keep only sub-commands with addr >=
            // 0.
            addr = -1;
            value = 0;
            delay = 0;
            size = 2;
        }
    }
}
