/*
 * Key state flags for an item, and a method that opens the key control.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlAuthKey
    {
        bool IsKeyed { get; set; }
        bool IsDataKeyed { get; }
        bool HasPublicKey { get; set; }
        bool HasPrivateKey { get; set; }
        void InvokeKeyControl();
    }
}
