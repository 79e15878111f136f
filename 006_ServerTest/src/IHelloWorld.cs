/*
 * Declares the service contract that Program hosts through HellowWorld. Every method carries an
 * Operation attribute, and the interface-level attribute requests multiple concurrency.
 */
using PeldaRo.ServiceModel.Attributes;
using ServerTest.Contract;
using PeldaRo.Basic.Enum;

namespace ServerTest
{
    [ServiceContract(ServiceConcurrentType = ServiceConcurrentTypes.MultipleConcurrency)]
    public interface IHelloWorld
    {
        [Operation]
        void Increment();

        [Operation]
        PublicType Hello(string text);

        [Operation]
        int Hello(int text);

        [Operation]
        int[] Hello(int[] text);

        /// <summary>
        /// This is the only operation marked one-way, and it returns void.
        /// </summary>
        [Operation(IsOneWay = true)]
        void Hello(PublicType text);

        [Operation]
        void Hello();

        [Operation]
        string Hello(int x, int y, string z);

        [Operation]
        void Hello(PublicType[] text);

        [Operation]
        void TestSpeed(InObject name);
    }
}
