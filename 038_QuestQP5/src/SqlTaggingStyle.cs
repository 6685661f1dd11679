/*
 * Selects an output format for syntax-colored SQL; the default zero names neither style.
 */
namespace Quest.QP5 {
    public enum SqlTaggingStyle {
        SyntaxColoredRTF = 2,
        SyntaxColoredHtml = 1
    }
}
