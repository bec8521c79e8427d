/*
 * Runs JavaScript supplied as strings inside a WebBrowser document. The constructor writes a
 * helper, commonFun, that evals a function body against a value. addFunc writes each registered
 * body as its own script function commonFunN, numbered by the FuncId counter. The two bCallFunc
 * overloads call these scripts through Document.InvokeScript. Script text has entity sequences
 * turned back into characters and @ turned into a double quote before it is written.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DllJavaMethod
{
    public partial class Uweb : UserControl
    {
        /// <summary>
        /// Count of functions written so far and the id of the next one; an id is callable only
        /// while it is below this.
        /// </summary>
        private int FuncId;
        WebBrowser webBrowser = new WebBrowser();
        public Uweb()
        {
            InitializeComponent();

            iniScript();
        }
        void iniScript()
        {
            // Loading about:blank provides the Document that the script is written into.
            webBrowser.Navigate("about:blank");
            StringBuilder DocumentText = new StringBuilder();
            DocumentText.Append("<script type=@text/javascript@>");
            DocumentText.Append("function commonFun(v,strFunction)");
            DocumentText.Append("\r\n");
            DocumentText.Append("{");
            DocumentText.Append("\r\n");
            DocumentText.Append("var sRet=v;");
            DocumentText.Append("\r\n");
            // An empty function text returns v unchanged, and so does an eval error, because the
            // catch block does nothing.
            DocumentText.Append("if (strFunction!=@@){");
            DocumentText.Append("\r\n");
            DocumentText.Append("try {");
            DocumentText.Append("\r\n");
            // For example, strFunction "{return x+1;}" evaluates "function dataVal(x){return x+1;}
            // sRet=dataVal(v)".
            DocumentText.Append(" eval(@function dataVal(x)@ + strFunction + @ sRet=dataVal(v)@);");
            DocumentText.Append("\r\n");
            DocumentText.Append("} catch (e) {");
            DocumentText.Append("\r\n");
            DocumentText.Append(";");
            DocumentText.Append("\r\n");
            DocumentText.Append("}");
            DocumentText.Append("\r\n");
            DocumentText.Append("}");
            DocumentText.Append("\r\n");
            DocumentText.Append("return sRet;");
            DocumentText.Append("\r\n");
            DocumentText.Append("}");
            DocumentText.Append("\r\n");
            DocumentText.Append("</script>");
            webBrowser.Document.Write(DocumentText.ToString().Replace("@", "\"").Replace("&lt;","<").Replace("&gt;",">").Replace("&amp;","&").Replace("&apos;","\'").Replace("&quot;","\""));
        }
        public bool bCallFunc(string paramValue, string funSubStr, out string strResult)
        {

            bool bOk = false;
            strResult = "";
            try
            {
                // The function text may arrive entity-escaped; &lt; &gt; &amp; &apos; &quot; are
                // decoded before the call.
                string[] args = new string[] { paramValue, funSubStr.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "\'").Replace("&quot;", "\"") };//执行的方法名，传递的参数
                // If InvokeScript yields null, ToString throws, and the catch returns false with
                // the exception message.
                strResult = webBrowser.Document.InvokeScript("commonFun", args).ToString();//执行脚本
                bOk = true;
            }
            catch (Exception e)
            {
                strResult = e.Message;
            }
            return bOk;
        }
        public int addFunc(string strFuncBody)
        {
            int iFuncId = -1;
            if (strFuncBody != string.Empty)
            {
                // Ids are handed out in order starting at 0.
                iFuncId =  FuncId;
                StringBuilder DocumentText = new StringBuilder();
                DocumentText.Append("<script type=@text/javascript@>");
                DocumentText.Append("\r\n");
                // For example, id 2 with body "{return x;}" writes function commonFun2(x){return
                // x;}.
                DocumentText.Append("function commonFun" + FuncId + "(x)" + strFuncBody.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&").Replace("&apos;", "\'").Replace("&quot;", "\""));
                DocumentText.Append("\r\n");
                DocumentText.Append("</script>");
                webBrowser.Document.Write((DocumentText.ToString().Replace("@", "\"")));
                // The counter advances only after the script is written, so the new id becomes
                // callable.
                FuncId++;
            }
            return iFuncId;
        }
        public bool bCallFunc(string paramValue,int iFuncId, out string strResult)
        {

            bool bOk = false;
            strResult = "";
            if (FuncId > iFuncId)
            {
                try
                {
                    object[] args = new object[] { paramValue };//执行的方法名，传递的参数
                    strResult = webBrowser.Document.InvokeScript("commonFun" + iFuncId, args).ToString();//执行脚本
                    bOk = true;
                }
                catch (Exception e)
                {
                    strResult = e.Message;
                }
            }
            return bOk;
        }


    }
}
