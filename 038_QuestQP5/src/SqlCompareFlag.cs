/*
 * Declares one comparison option, 1; the default zero value has no named member.
 */
namespace Quest.QP5 {
    public enum SqlCompareFlag {
        IgnoreComments = 1
    }
}
