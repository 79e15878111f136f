using System;

namespace PeldaRo.Logger.Logs
{
    /// <summary>
    ///     日志记录器
    /// </summary>
    public static class Logger
    {
        /// <summary>
        ///     将异常写到控制台的错误输出
        /// </summary>
        /// <param name="exception">异常</param>
        public static void Log(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
