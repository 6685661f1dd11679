/*
 * Search options where zero means plain statement comparison and one ignores comments.
 */
namespace Quest.QP5 {
    public enum SqlSearchFlag {
        StatementCompare = 0,
        IgnoreComments = 1
    }
}
