/*
 * Override for an exception dialog: None, which is zero, Show or Suppress.
 */
namespace Quest.Toad.Notification
{
    public enum ExceptionDialogForce
    {
        None,
        Show,
        Suppress
    }
}
