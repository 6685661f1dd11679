/*
 * Event handler signature whose event data is a RenamedTrlArgs.
 */
namespace Quest.Toad.Doe.Base
{
  public delegate void RenamedTrlHandler(object sender, RenamedTrlArgs args);
}
