/*
 * Loads translations from an XML file into a dictionary keyed by lowercased group name plus "_"
 * plus lowercased source text, then rewrites plain strings and the text of WinForms control trees
 * through that dictionary. The constructor fills the dictionary once, and every later lookup goes
 * through getResult. When languageType is 0 nothing is loaded and text passes through unchanged.
 * Two walkers are offered: let_EnumControl recurses generically through Controls, while
 * EnumControlConvertLanguage also reaches item collections such as menus, list items, tree nodes
 * and status strip items that are not child controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace LanguageConversion
{
    /// <summary>
    /// 语言自动转换类
    /// </summary>
    public class LConversion
    {
        /// <summary>
        /// 语言文件内容存储
        /// </summary>
        private Dictionary<string, string> DataValKeyConn;

        /// <summary>
        /// 语言类型 0：中文或未配置文件，1：英文，2：日文，3.繁体等
        /// </summary>
        private Byte languageType;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="configureFile">配置文件</param>
        /// <param name="languageType">语言类型：0为中文或没有对应的配置文件，1：英文，2：日文，3.繁体等</param>
        public LConversion(string configureFile, Byte languageType)
        {
            // Created before the type check, so the field is non-null even when no file is loaded.
            DataValKeyConn = new Dictionary<string, string>();
            this.languageType = languageType;
            if (languageType != 0)
            {
                // Only a non-zero type reads the file; a missing or unreadable file leaves the
                // dictionary empty, so every lookup returns its input.
                loadXmlData(configureFile);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="sXmlFile"></param>
        private void loadXmlData(string sXmlFile)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // A missing file is silent: no exception, no entries.
            if (File.Exists(sXmlFile))
            {
                // Load or parse errors are caught and logged, and any entries added before the
                // failure stay in the dictionary.
                try
                {
                    xmlDocument.Load(sXmlFile);

                    string key;

                    // 只取元素子节点（SelectNodes("*")），注释、文本节点跳过，不影响其后的分组和条目
                    foreach (XmlElement node in xmlDocument.DocumentElement.SelectNodes("*"))
                    {
                        // The group-level and entry-level try blocks let one bad group or entry be
                        // logged and skipped while the rest still load.
                        try
                        {
                            foreach (XmlElement node2 in node.SelectNodes("*"))
                            {
                                try
                                {
                                    Console.WriteLine(node.Name + "_" + node2.InnerText);
                                    // Only text before the first "|" is the lookup key and
                                    // everything after it is the translation. A line with no "|"
                                    // or with "|" as its first character (pos 0) is skipped.
                                    // InnerText解码实体（&amp;、&lt;等），键与控件文字一致
                                    int pos = node2.InnerText.IndexOf("|");
                                    if (pos > 0)
                                    {
                                        // Example: group element "Main" with text "  Open | Abrir"
                                        // gives pos 7, key "main_open" and value " Abrir"; the
                                        // value is not trimmed, so the leading space is kept.
                                        key = node.Name.ToLower().Trim() + "_" + node2.InnerText.Substring(0, pos).ToLower().Trim();
                                        // With duplicate keys the first entry in document order
                                        // wins, and later ones are ignored.
                                        if (!DataValKeyConn.ContainsKey(key))
                                            DataValKeyConn.Add(key, node2.InnerText.Substring(pos + 1));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("v.ChildNodes Error:" + ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("root.ChildNodes Error:" + ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("loadXmlData Error:" + ex.Message);
                }
            }
            xmlDocument = null;
        }

        /// <summary>
        /// 根据语言类型取对应内容
        /// </summary>
        /// <param name="sContent"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public string getResult(string sContent, string groupName = "message")
        {
            // Defaults to the input, so unknown keys and type 0 both return the original text.
            string result = sContent;
            if (languageType != 0)
            {
                // Normalised the same way as at load time, so getResult(" OPEN ", "Main") looks up
                // "main_open".
                string key = groupName.ToLower().Trim() + "_" + sContent.ToLower().Trim();
                if (DataValKeyConn.ContainsKey(key))
                {
                    result = DataValKeyConn[key];
                }
            }
            return result;
        }

        /// <summary>
        /// 启用转换
        /// </summary>
        public void let_EnumControl(object ctrlGroup, string groupName)
        {
            if (languageType != 0)
            {
                // The cast throws InvalidCastException if the argument is not a Control.
                Control frm = (Control)ctrlGroup;
                // The top-level control's own text, such as a form caption, is translated as well
                // as its children.
                frm.Text = getResult(frm.Text, groupName);
                foreach (Control obj in frm.Controls)
                {
                    EnumControl(obj, groupName);
                }
            }
        }

        private void EnumControl(Control ctrl, string groupName)
        {
            // Blank or whitespace-only text is left as is and is not looked up.
            if (ctrl.Text.Trim() != string.Empty)
            {
                ctrl.Text = getResult(ctrl.Text, groupName);
            }

            Console.WriteLine(ctrl.GetType().Name);
            //StatusStrip
            if (ctrl.GetType().Name == "StatusStrip")
            {
                foreach (ToolStripItem item in ((StatusStrip)ctrl).Items)
                {
                    if (item.Text.Trim() != string.Empty)
                    {
                        item.Text = getResult(item.Text, groupName);
                    }
                }
                Console.WriteLine(ctrl.GetType().Name);
            }

            // Recursion goes down through nested containers to every depth.
            if (ctrl.Controls.Count > 0)
            {
                foreach (Control Subobj in ctrl.Controls)
                {
                    if (Subobj.Text.Trim() != string.Empty)
                    {
                        Subobj.Text = getResult(Subobj.Text, groupName);
                    }
                    EnumControl(Subobj, groupName);
                }
            }
        }

        /// <summary>
        /// A type-aware walker: it recognises several control kinds and translates their items,
        /// using the "message" group by default.
        /// </summary>
        public void EnumControlConvertLanguage(object ctrlGroup, string groupName = "message")
        {
            if (this.languageType == 0)
                return;

            Control frm = (Control)ctrlGroup;
            frm.Text = getResult(frm.Text, groupName);
            foreach (Control ctrl in frm.Controls)
            {
                // Unlike EnumControl, this translates text without first skipping blank strings.
                ctrl.Text = getResult(ctrl.Text, groupName);
                bool next = false;

                // The "is" tests also match derived types, and only the first matching branch runs
                // for each control.
                if (ctrl is MenuStrip)
                {
                    MenuEnum((MenuStrip)ctrl, groupName);
                    next = true;
                }
                else if (ctrl is ComboBox)
                {
                    cmbItems((ComboBox)ctrl, groupName);
                    next = true;
                }
                else if (ctrl is ListBox)
                {
                    lsbItems((ListBox)ctrl, groupName);
                    next = true;
                }
                else if (ctrl is ListView)
                {
                    lstViewItems((ListView)ctrl, groupName);
                    next = true;
                }
                else if (ctrl is TreeView)
                {
                    TreeViewItems((TreeView)ctrl, groupName);
                    next = true;
                }
                else if (ctrl is StatusStrip)
                {
                    StatusStripItems((StatusStrip)ctrl, groupName);
                    next = true;
                }

                // Controls handled by an item helper are not descended into; all others recurse
                // when they have children.
                if (!next && ctrl.Controls.Count > 0)
                {
                    this.EnumControlConvertLanguage(ctrl, groupName);
                }
            }
        }

        /// <summary>
        /// Only ToolStripMenuItem entries at the top level are processed; other item kinds on the
        /// strip are skipped.
        /// </summary>
        private void MenuEnum(MenuStrip obj, string groupName)
        {
            foreach (object item in obj.Items)
            {
                ToolStripMenuItem Tmenuitem = item as ToolStripMenuItem;
                if (Tmenuitem != null)
                    MenuEnumSub(Tmenuitem, groupName);
            }
        }
        private void MenuEnumSub(ToolStripMenuItem obj, string groupName)
        {
            {
                obj.Text = getResult(obj.Text, groupName);
                if (obj.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem item in obj.DropDownItems)
                    {
                        ToolStripMenuItem temp = item as ToolStripMenuItem;
                        // Items that have their own drop-downs recurse, which translates their
                        // text too; all other items, including non-menu items, get their text
                        // translated directly.
                        if (temp != null && temp.DropDownItems.Count > 0)
                        {
                            MenuEnumSub(temp, groupName);
                        }
                        else
                        {
                            item.Text = getResult(item.Text, groupName);
                        }
                    }
                }
            }
        }

        private void cmbItems(ComboBox obj, string groupName)
        {
            for (int i = 0; i < obj.Items.Count; i++)
            {
                // Each item is replaced by a translated string, so non-string items become strings
                // built from ToString().
                obj.Items[i] = getResult(obj.Items[i].ToString(), groupName);
            }
        }


        private void lsbItems(ListBox obj, string groupName)
        {
            for (int i = 0; i < obj.Items.Count; i++)
            {
                // The same replacement as for ComboBox: items become translated strings.
                obj.Items[i] = getResult(obj.Items[i].ToString(), groupName);
            }
        }

        private void lstViewItems(ListView obj, string groupName)
        {
            // Column headers are translated first, separately from the rows.
            for (int j = 0; j < obj.Columns.Count; j++)
            {
                obj.Columns[j].Text = getResult(obj.Columns[j].Text, groupName);
            }

            for (int i = 0; i < obj.Items.Count; i++)
            {
                for (int j = 0; j < obj.Columns.Count; j++)
                {
                    // Column 0 is the item's own text; other columns are guarded by the SubItems
                    // count, and sub-items beyond the column count are left untouched.
                    if (j == 0)
                    {
                        obj.Items[i].Text = getResult(obj.Items[i].Text, groupName);
                    }
                    else if (obj.Items[i].SubItems.Count > j)
                    {
                        obj.Items[i].SubItems[j].Text = getResult(obj.Items[i].SubItems[j].Text, groupName);
                    }
                }
            }
        }
        private void TreeViewItems(TreeView obj, string groupName)
        {
            // Root nodes are translated here, and their descendants are handled depth-first by
            // TreeViewItemsSub.
            for (int i = 0; i < obj.Nodes.Count; i++)
            {
                obj.Nodes[i].Text = getResult(obj.Nodes[i].Text, groupName);
                if (obj.Nodes[i].Nodes.Count > 0)
                {
                    TreeViewItemsSub(obj.Nodes[i], groupName);
                }
            }
        }

        private void TreeViewItemsSub(TreeNode obj, string groupName)
        {
            for (int i = 0; i < obj.Nodes.Count; i++)
            {
                obj.Nodes[i].Text = getResult(obj.Nodes[i].Text, groupName);
                if (obj.Nodes[i].Nodes.Count > 0)
                {
                    // Recursion depth follows the tree depth.
                    TreeViewItemsSub(obj.Nodes[i], groupName);
                }
            }
        }

        private void StatusStripItems(StatusStrip obj, string groupName)
        {
            for (int i = 0; i < obj.Items.Count; i++)
            {
                // Every item is looked up, including blank ones; unmatched text stays unchanged.
                obj.Items[i].Text = getResult(obj.Items[i].Text, groupName);
            }
        }

    }
}
