/*
 * Callback that receives a message string and returns a yes-or-no answer.
 */
namespace Quest.DataCompare.PL
{
    public delegate bool ConfirmRetryHandler(string message);
}
