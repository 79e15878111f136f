/*
 * Splits a byte buffer into consecutive length-prefixed records and builds a message from each:
 * records whose kind field equals 2 become SubServiceMessage, all others RequestServiceMessage.
 * Parse walks the buffer with a running offset, raises ParseSuccessfully for each request message
 * built and ParseFailed for a bad length or a request that builds to null, then returns the
 * collected list. A bad length prefix or an exception outside the per-request try yields null
 * rather than a partial list.
 */
using System;
using System.Collections.Generic;
using PeldaRo.EventArgs;
using PeldaRo.Logger.Logs;
using PeldaRo.Messages.Contracts;
using PeldaRo.Messages.Engine;
using PeldaRo.ServiceModel.Messages;

namespace PeldaRo.ServiceModel.Parsers
{
    /// <summary>
    /// 请求服务消息解析服务。
    /// </summary>
    internal class RequestServiceMessageParser : IServiceMessageParser<IntellectObject>
    {
        /// <summary>
        /// 析构函数。
        /// </summary>
        ~RequestServiceMessageParser()
        {
            Dispose();
        }
        /// <summary>
        /// 释放服务使用的资源。
        /// </summary>
        public void Dispose()
        {
            // No resources are held, so disposing only tells the GC the finalizer need not run.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 解析请求数据。
        /// </summary>
        /// <param name="data">请求数据。</param>
        /// <returns>解析后请求服务消息类型列表。</returns>
        public List<IntellectObject> Parse(byte[] data)
        {
            //如果数据为空。
            if (data == null)
                return null;

            try
            {
                var index = 0;
                var messageCollection = new List<IntellectObject>();
                // An empty array skips the loop and returns an empty list, whereas null input
                // returns null.
                while (index < data.Length)
                {
                    //获取消息长度。
                    var length = BitConverter.ToInt32(PeldaRo.IO.Helper.ByteArrayHelper.GetReallyData(data, index, 4), 0);
                    // The prefix counts the whole record, its own 4 bytes included, so a value
                    // under 4 or past the buffer end is invalid; e.g. with 30 bytes and index 20,
                    // a length of 11 fails. The whole buffer is reported and messages already
                    // parsed are discarded.
                    if (length < 4 || length > data.Length - index)
                    {
                        ParseFailedHandler(new LightSingleArgEventArgs<byte[]>(data));
                        return null;
                    }
                    var messageData = PeldaRo.IO.Helper.ByteArrayHelper.GetReallyData(data, index, length);
                    var kind = BitConverter.ToInt32(PeldaRo.IO.Helper.ByteArrayHelper.GetNextData(messageData, 21, 4), 0);
                    // Advancing before the message is built lets a failed request record be
                    // skipped without losing the following records.
                    index += messageData.Length;
                    // Sub messages raise no events, and a null result is dropped silently.
                    if (kind == 2)
                    {
                        var subMessage = IntellectObjectEngine.GetObject<SubServiceMessage>(typeof(SubServiceMessage), messageData);
                        if(subMessage != null)
                         messageCollection.Add(subMessage);
                        // Stopping once fewer than 4 bytes remain guarantees every loop pass has a
                        // full prefix to read; e.g. 30 bytes holding records of 20 and 10 leave 0
                        // and end the loop.
                        if (data.Length - index < 4)
                            break;
                        continue;
                    }
                    RequestServiceMessage message;
                    try
                    {
                        message = IntellectObjectEngine.GetObject<RequestServiceMessage>(typeof (RequestServiceMessage), messageData);
                        if (message == null)
                        {
                            ParseFailedHandler(new LightSingleArgEventArgs<byte[]>(messageData));
                            if (data.Length - index < 4)
                                break;
                            continue;
                        }
                    }
                    catch (Exception exception)
                    {
                        // A request record that throws is logged and skipped without raising
                        // ParseFailed.
                        PeldaRo.Logger.Logs.Logger.Log(exception);
                        if (data.Length - index < 4)
                            break;
                        continue;
                    }
                    ParseSuccessfullyHandler(new LightSingleArgEventArgs<RequestServiceMessage>(message));
                    messageCollection.Add(message);
                    //如果剩下数据小于4，则可以认为是100%编码错误的数据，直接省略不处理。
                    if (data.Length - index < 4)
                        break;
                }
                return messageCollection;
            }
            catch (Exception exception)
            {
                PeldaRo.Logger.Logs.Logger.Log(exception);
                return null;
            }
        }
        /// <summary>
        /// 在解析数据失败后激发。
        /// </summary>
        internal event EventHandler<LightSingleArgEventArgs<byte[]>> ParseFailed;
        /// <summary>
        /// 触发解析数据失败事件。
        /// </summary>
        /// <param name="e">解析数据失败事件参数。</param>
        protected void ParseFailedHandler(LightSingleArgEventArgs<byte[]> e)
        {
            // Copying the delegate first keeps a handler removed on another thread from turning it
            // null between the check and the call.
            var handler = ParseFailed;
            if (handler != null)
                handler(this, e);
        }
        /// <summary>
        /// 在解析数据成功后激发。
        /// </summary>
        internal event EventHandler<LightSingleArgEventArgs<RequestServiceMessage>> ParseSuccessfully;
        /// <summary>
        /// 触发解析数据成功事件。
        /// </summary>
        /// <param name="e">解析数据成功事件参数。</param>
        protected void ParseSuccessfullyHandler(LightSingleArgEventArgs<RequestServiceMessage> e)
        {
            var handler = ParseSuccessfully;
            if (handler != null)
                handler(this, e);
        }
    }
}
