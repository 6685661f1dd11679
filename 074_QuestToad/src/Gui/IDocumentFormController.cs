/*
 * Reports through CanHandle whether the controller can handle the current form.
 */
namespace Quest.Toad.Gui
{
    public interface IDocumentFormController
    {
        bool CanHandle { get; }
    }
}
