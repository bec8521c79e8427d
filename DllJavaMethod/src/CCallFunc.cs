/*
 * Compiles C# method bodies supplied as strings into an in-memory class and calls them by index.
 * addFunc queues a body and returns its index; initFunc wraps every queued body as a public string
 * funcN(string x) method of one generated class, compiles it, creates an instance and caches each
 * MethodInfo. bCallFunc then invokes a cached method with one argument. Bodies added after
 * initFunc cannot be called until initFunc runs again, and compiler error text is kept and handed
 * back as the result of later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.CodeDom.Compiler;
using System.CodeDom;

namespace DllJavaMethod
{
    public class CCallFunc
    {
        /// <summary>
        /// Instance of the generated class; it stays null until initFunc compiles successfully.
        /// </summary>
        private object clsobj;
        /// <summary>
        /// Index i holds the compiled method funci, so it lines up with strFuncArr.
        /// </summary>
        private List<MethodInfo> miArr = new List<MethodInfo>();
        /// <summary>
        /// Queued bodies in the order they were added; the position is the function id.
        /// </summary>
        private List<string> strFuncArr = new List<string>();
        /// <summary>
        /// Compiler error text, used by bCallFunc as the default result.
        /// </summary>
        private string strErr = "";
        private string spaceName = "DynamicCompileCommonFunc";
        private string className = "CommonFunc";
        /// <summary>
        /// 构造函数
        /// </summary>
        public CCallFunc()
        {
            // The current second is appended, e.g. at second 37 the namespace becomes
            // DynamicCompileCommonFunc37.
            spaceName = "DynamicCompileCommonFunc" + System.DateTime.Now.Second;
        }
        /// <summary>
        /// 动态调用前先初始化
        /// </summary>
        public void initFunc()
        {
            // With nothing queued there is no compile, and any earlier instance and methods stay
            // as they were.
            if (strFuncArr.Count == 0) return;
            ICodeCompiler compiler = (new Microsoft.CSharp.CSharpCodeProvider()).CreateCompiler();//定义编译器
            CompilerParameters compilerParams = new CompilerParameters()//定义运行参数
            {
                GenerateInMemory = true,//运行时执行，不生成exe,dll 
                GenerateExecutable = false,
            };
            compilerParams.ReferencedAssemblies.Add("System.dll");
            compilerParams.ReferencedAssemblies.Add("System.Core.dll");

            StringBuilder js = new System.Text.StringBuilder();
            js.Append("using System;" +
                    "using System.Collections.Generic;" +
                    "using System.Linq;" +
                    "using System.Text;" +
                    "using System.Threading.Tasks;" +
                    "namespace " + spaceName + "{" +
                    "public class " + className + "{");
            for (int i = 0; i < strFuncArr.Count; i++)
            {
                // Each body must be a complete braced block that returns a string from x, e.g. "{
                // return x + \"!\"; }" at index 0 becomes func0.
                js.Append(" public string func" + i + "(string x)" + strFuncArr[i]);
            }
            js.Append("}}");
            CompilerResults compilerRes = compiler.CompileAssemblyFromSource(compilerParams, js.ToString());//根据上面定义的运行参数，开始运行编译代码块
            // On failure the earlier instance and method list, if any, are left untouched.
            if (compilerRes.Errors.HasErrors)//错误提示
            {
                strErr = compilerRes.Errors.ToString();
                System.Console.WriteLine(compilerRes.Errors.ToString());

                return;
            }

            Assembly ass = compilerRes.CompiledAssembly;
            clsobj = ass.CreateInstance(spaceName + "." + className);
            // Cleared before refilling so that each index matches its position in strFuncArr
            // again.
            miArr.Clear();
            for (int i = 0; i < strFuncArr.Count; i++)
            {
                miArr.Add(clsobj.GetType().GetMethod("func" + i));
            }
        }
        /// <summary>
        /// 添加方法体
        /// </summary>
        /// <param name="strFuncBody"></param>
        /// <returns></returns>
        public int addFunc(string strFuncBody)
        {
            int iFuncId = -1;
            // An empty body is rejected with -1; otherwise the first accepted body gets id 0, the
            // next id 1.
            if (strFuncBody != string.Empty)
            {

                iFuncId = strFuncArr.Count;
                strFuncArr.Add(strFuncBody);
            }
            return iFuncId;
        }
        /// <summary>
        /// 调用方法
        /// </summary>
        /// <param name="paramValue"></param>
        /// <param name="iFuncId"></param>
        /// <param name="strResult"></param>
        /// <returns></returns>
        public bool bCallFunc(object paramValue,int iFuncId,out string strResult)
        {
            strResult = strErr;
            bool bOk = false;
            // An id that is not yet compiled or is out of range returns false, with strResult
            // still holding strErr.
            if (clsobj != null && iFuncId >= 0 && miArr.Count> iFuncId)
            {
                // Invoke passes paramValue to the string parameter x, so a value of another type
                // makes Invoke throw.
                strResult = (string)miArr[iFuncId].Invoke(clsobj, new object[] { paramValue });
                bOk = true;
            }
            return bOk;
        }

    }
}
