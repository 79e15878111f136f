/*
 * Holds one shared registry of message builders keyed by a type's full name string; constructing
 * it registers a BasicIMMessageBuilder under the NetMessage type's name.
 */
using PeldaRo.Basic.Collection;
using PeldaRo.Net.Message;

namespace PeldaRo.Net.Builder
{
    /// <summary>
    ///     消息建造者群
    /// </summary>
    public class MessageBuilders
    {
        /// <summary>
        ///     构造函数
        /// </summary>
        protected MessageBuilders()
        {
            // The Builders field initializer runs before this constructor body, so the dictionary
            // already exists here.
            Builders.Add(typeof(NetMessage).ToString(), new BasicIMMessageBuilder());
        }
        /// <summary>
        ///     构建者群
        /// </summary>
        public XDictionary<string, IMessageBuilder> Builders = new XDictionary<string, IMessageBuilder>();

        /// <summary>
        ///     构建者
        /// </summary>
        public static readonly MessageBuilders Builder = new MessageBuilders();
    }
}
