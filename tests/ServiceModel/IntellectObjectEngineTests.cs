/*
 * Round-trips values through IntellectObjectEngine: first an object array and a string, then a
 * RequestServiceMessage frame. Null elements and null values come back as null. Dropping the last
 * byte, or reading a frame as the wrong message type, yields null rather than an exception.
 */
using System;
using System.Linq;
using PeldaRo.Messages.Engine;
using PeldaRo.ServiceModel.Messages;
using ServerTest.Contract;
using Xunit;

namespace PeldaRo.Tests.ServiceModel
{
    public class IntellectObjectEngineTests
    {
        [Fact]
        public void EngineCarriesObjectArraysAndGivesNullForBytesThatDoNotMakeTheObject()
        {
            var types = new[] { typeof(PublicType[]), typeof(string) };
            byte[] data = IntellectObjectEngine.GetBytes(types, new object[] { new[] { new PublicType { Info = "a" }, null }, null });
            object[] values = IntellectObjectEngine.GetValues(types, data);
            var array = (PublicType[])values[0];
            Assert.Equal("a", array[0].Info);
            Assert.Null(array[1]);
            Assert.Null(values[1]);
            // A buffer only one byte shorter than what GetBytes produced makes GetValues return
            // null for the whole result.
            Assert.Null(IntellectObjectEngine.GetValues(types, data.Take(data.Length - 1).ToArray()));

            byte[] frame = IntellectObjectEngine.GetBytes(new RequestServiceMessage { Operation = "Hello()" });
            Assert.Equal("Hello()", IntellectObjectEngine.GetObject<RequestServiceMessage>(typeof(RequestServiceMessage), frame).Operation);
            Assert.Null(IntellectObjectEngine.GetObject<RequestServiceMessage>(typeof(RequestServiceMessage), frame.Take(frame.Length - 1).ToArray()));
            // The same request bytes read as SubServiceMessage also give null, so one message
            // type's frame is not read as another.
            Assert.Null(IntellectObjectEngine.GetObject<SubServiceMessage>(typeof(SubServiceMessage), frame));
        }
    }
}
