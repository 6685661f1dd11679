/*
 * An ICallBack that also exposes another ICallBack through its CallBack property.
 */
namespace Quest.Toad.Processing.Callbacks
{
    public interface IClassWithCallBack: ICallBack
    {
        ICallBack CallBack { get; }
    }
}
