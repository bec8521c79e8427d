/*
 * Forwards every call unchanged to one Uweb instance, so ids returned by addFunc are only valid on
 * the same JavaMethod object.
 */
using System.Windows.Forms;

namespace DllJavaMethod
{
    public class JavaMethod
    {
        Uweb web = new Uweb();
        public bool bCallFunc(string paramValue, string funSubStr, out string strResult)
        {

            return web.bCallFunc(paramValue, funSubStr, out strResult);
        }
        public int addFunc(string strFuncBody)
        {
            return web.addFunc(strFuncBody);
        }
        public bool bCallFunc(string paramValue, int iFuncId, out string strResult)
        {
            return web.bCallFunc(paramValue, iFuncId, out strResult);
        }
    }

}
