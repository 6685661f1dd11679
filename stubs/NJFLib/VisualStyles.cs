// Stand-in for NJFLib.Controls: how a collapsible splitter draws its grip.
namespace NJFLib.Controls
{
    public enum VisualStyles
    {
        Mozilla,
        XP,
        Win9x,
        DoubleDots,
        Lines,
        VS,
        Toad,
        Style,
        VS2005,
        Style2007
    }
}
