/* Operation codes shared with 038_QuestQP5/src/QP5_*Procs.cs and the numeric codes its wrappers pass. */
#define QP5_SHELLP_CREATE 1003
#define QP5_SHELLP_DELETE 1004
#define QP5_SHELLP_STRING_TO_CHUNKS 1035
#define QP5_SHELLP_FILE_TO_CHUNKS 1005
#define QP5_SHELLP_GET_LANGUAGE 1012
#define QP5_SHELLP_GET_TERMINATOR 1017
#define QP5_GET_BUILTIN_FORMATTER 2004
#define QP5_LOAD_FORMAT_OPTIONS_FILE 2012
#define QP5_SHELLP_SET_OPTIONS_FROM_FILE 1027
/* Operations whose result is text: with nothing to say they answer -1 (no text). */
static const int text_ops[] = { 2000, 2002, 2005, 2007, 1001, 1002, 2009, 2014, 1013, 1014, 1015, 1016, 1018, 1034, 1036, 4504, 5070, 5073, 5078, 5082, 5240, 5256, 5284, 5285, 5313, 5333, 5345, 5402, 5412, 5413, 5414, 5416, 5521, 5522, 5523, 5713, 5733, 5745, 5903 };
