/*
 * A named service with state and capability flags, start, stop and pause operations, and a check
 * for whether it belongs to another service.
 */
namespace Quest.Toad.ServiceManager
{
    public interface IService
    {
        bool Running { get; }
        bool Paused { get; }
        bool CanStop { get; }
        bool CanPause { get; }
        bool PartOfService(IService service);
        string Name { get; }

        void Start();
        void Stop();
        void Pause();
}
}
