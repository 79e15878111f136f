/*
 * Three settable flags for a message: ack, zip and encrypt.
 */
namespace PeldaRo.Net.Message
{
    public interface IExercisableState
    {
        bool Ack { get; set; }
        bool Zip { get; set; }
        bool Encrypt { get; set; }
    }
}
