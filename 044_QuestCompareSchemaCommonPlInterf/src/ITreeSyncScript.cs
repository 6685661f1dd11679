/*
 * Exposes the text of a generated tree synchronization script.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
  public interface ITreeSyncScript
  {
    string Text { get; }
  }
}
