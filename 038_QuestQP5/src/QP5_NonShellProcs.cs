/*
 * Gives each operation code of the native entry point a fixed number, consecutive from 2000 to
 * 2018. Because the values are explicit, reordering or adding names does not shift them. Each
 * number must match what the native side expects, so changing one sends calls to a different
 * operation.
 */
namespace Quest.QP5 {
    /// <summary>
    /// Operation codes of the native QP5Proc16 entry point; stubs/QP5/qp5.c uses the same numbers.
    /// </summary>
    internal enum QP5_NonShellProcs {
        QP5_CHUNK_TYPE_FRIENDLY_NAME_BY_ID = 2000,
        QP5_CHUNK_TYPE_ID_BY_NAME = 2001,
        QP5_CHUNK_TYPE_NAME_BY_ID = 2002,
        QP5_CLEANUP = 2003,
        QP5_GET_BUILTIN_FORMATTER = 2004,
        QP5_GET_FULL_PRODUCT_VERSION = 2005,
        QP5_GET_HIGHEST_VERSION = 2006,
        QP5_GET_LANGUAGE_BY_ID = 2007,
        QP5_GET_LANGUAGE_BY_NAME = 2008,
        QP5_GET_PRODUCT_VERSION = 2009,
        QP5_INDENT_XML = 2010,
        QP5_INIT = 2011,
        QP5_LOAD_FORMAT_OPTIONS_FILE = 2012,
        QP5_RUNTIME_CHECK = 2013,
        QP5_RUNTIME_PROBE = 2014,
        QP5_SET_PRODUCTTYPE = 2015,
        QP5_TIME = 2016,
        QP5_TRACE = 2017,
        QP5_TRACE_MARK = 2018
    }
}
