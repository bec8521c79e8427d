/*
 * Dialog with one row control per entry of Common.modbusXML.commandArr: a UCombox where the
 * entry's wcontrol is "下拉框", a Utextbox otherwise, each given the chosen device ids and its index
 * in that list. On Load it takes the shared module icon and runs the language conversion over the
 * form.
 */
using System;
using System.Windows.Forms;

namespace ModuleSensor
{
    /// <summary>
    /// 控制指令：Modbus.XML中每条固定指令一行，对所选设备读取、设置
    /// </summary>
    public partial class FrmParmsCommand : Form
    {
        public FrmParmsCommand(string[] deviceIds)
        {
            InitializeComponent();
            // 行按Dock=Top依次叠放，后加的在上面，所以倒序添加
            for (int i = Common.modbusXML.commandArr.Count - 1; i >= 0; i--)
            {
                Control row;
                if (Common.modbusXML.commandArr[i].wcontrol == "下拉框")
                {
                    row = new UCombox(deviceIds, i);
                }
                else
                {
                    row = new Utextbox(deviceIds, i);
                }
                row.Dock = DockStyle.Top;
                panelRows.Controls.Add(row);
            }
        }

        private void FrmParmsCommand_Load(object sender, EventArgs e)
        {
            this.Icon = Common.ModularIco;
            Common.LanguageC.EnumControlConvertLanguage(this, "message");
        }
    }
}
