/*
 * Implements the IHelloWorld contract with fixed replies. Each Hello overload returns a constant
 * value whatever its arguments are, and the void operations do nothing.
 */
using ServerTest.Contract;

namespace ServerTest
{
    public class HellowWorld : IHelloWorld
    {
        public int _count;

        public void Increment()
        {
        }

        public PublicType Hello(string text)
        {
            return new PublicType { Info = "这个返回值你满意吗？" };
        }

        public int Hello(int text)
        {
            return 100;
        }

        public int[] Hello(int[] text)
        {
            // Returns the same two-element array for any input length, including null or empty
            // input.
            return new[] { 200, 600 };
        }

        public void Hello(PublicType text)
        {
        }

        public void Hello(PublicType[] text)
        {
        }

        public void TestSpeed(InObject name)
        {
        }

        public void Hello()
        {

        }

        public string Hello(int x, int y, string z)
        {

            return "我收到啦，哈哈！";
        }
    }
}
