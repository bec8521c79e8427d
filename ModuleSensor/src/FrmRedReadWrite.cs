/*
 * Form whose only content is a uMoreDeviceView filling the client area. Its public methods pass
 * device add, remove and clear requests straight to that view with no checks of their own, and the
 * FormClosed handler is where the view's Exit gets called.
 */
using System;
using System.Windows.Forms;

namespace ModuleSensor
{
    /// <summary>
    /// Modbus模式的读写窗体，嵌在主窗口右侧，内容为多设备寄存器视图
    /// </summary>
    public partial class FrmRedReadWrite : Form
    {
        public FrmRedReadWrite()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清除所有设备上的数据
        /// </summary>
        public void ClearData()
        {
            uMoreDeviceView1.ClearData();
        }

        /// <summary>
        /// 添加设备
        /// </summary>
        public void AddDevice(string deviceId)
        {
            uMoreDeviceView1.AddDevice(deviceId);
        }

        /// <summary>
        /// 移除设备
        /// </summary>
        public void RemoveDevice(string deviceId)
        {
            uMoreDeviceView1.RemoveDevice(deviceId);
        }

        /// <summary>
        /// 清除所有设备
        /// </summary>
        public void ClearAll()
        {
            uMoreDeviceView1.ClearAll();
        }

        private void FrmRedReadWrite_FormClosed(object sender, FormClosedEventArgs e)
        {
            uMoreDeviceView1.Exit();
        }
    }
}
