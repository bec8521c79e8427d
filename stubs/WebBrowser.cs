// 替身（stand-in）：浏览器脚本引擎。
// Mono下System.Windows.Forms.WebBrowser没有脚本引擎（Document始终为null），Uweb写入的转换函数无法运行。
// 本类编进DllJavaMethod.dll，与Uweb同在DllJavaMethod命名空间，Uweb里的 new WebBrowser() 就绑定到这里。
// 只实现Uweb用到的成员：Navigate、Document.Write（执行写入文本中的<script>块）、
// Document.InvokeScript（调用脚本函数，返回普通.NET值）。脚本由Jint包执行。
using System.Text.RegularExpressions;
using Jint;

namespace DllJavaMethod
{
    /// <summary>
    /// 浏览器控件的替身
    /// </summary>
    public class WebBrowser
    {
        /// <summary>
        /// 当前文档，Navigate之后才有
        /// </summary>
        public HtmlDocument Document { get; private set; }

        /// <summary>
        /// 打开新页面：得到一个空文档和新的脚本环境
        /// </summary>
        public void Navigate(string urlString)
        {
            // Ignores urlString and only makes a fresh document with a new script engine; the
            // WinForms control loads the given address.
            Document = new HtmlDocument();
        }
    }

    /// <summary>
    /// 文档的替身：只保存脚本环境
    /// </summary>
    public class HtmlDocument
    {
        private Engine engine = new Engine();

        /// <summary>
        /// 写入HTML文本，执行其中的脚本块
        /// </summary>
        public void Write(string text)
        {
            foreach (Match m in Regex.Matches(text, @"<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                engine.Execute(m.Groups[1].Value);
            }
        }

        /// <summary>
        /// 调用脚本函数，返回值转换为.NET值（数字为double，字符串为string）
        /// </summary>
        public object InvokeScript(string scriptName, object[] args)
        {
            return engine.Invoke(scriptName, args).ToObject();
        }
    }
}
