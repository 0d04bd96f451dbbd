/*
 * Declares what a config type T must convert to and from: JSON, a command-word string, a
 * comparison string against another T, and a query string.
 */
namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// 接口类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal interface IConfig<T>
    {

        bool ConvertFromJason(string jasonStr);
        string ConvertToJason();
        bool ConvertFromCommandWordString(string str, int skipIndex);
        string ConvertToCommandWordString();
        string GetCompareCommandWordString(T compare1);
        string GetInquireCommandWordString();

    }
    internal enum ConfigType
    {
        M,
        N,
        L,
        S,
        D
    }
}
