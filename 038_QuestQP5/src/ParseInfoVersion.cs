/*
 * Assigns names to the parse-info version numbers 32 through 38, one value each.
 */
namespace Quest.QP5 {
    public enum ParseInfoVersion {
        v32 = 32,
        v33 = 33,
        NESTED_ATTRIBUTES = 34,
        PARSE_QP4 = 35,
        Statement = 36,
        ParseTree = 37,
        QP5PIV_8 = 38
    }
}
