/*
 * Wraps a native SQL-processing library whose every operation goes through one dispatcher,
 * NativeMethods.QP5Proc16, which takes an operation code and three pointer-sized arguments. Shell
 * owns one native shell handle, created for a chosen language, and turns text or files into chunk
 * lists; its settings are read and written through that same handle. Its static members act on the
 * library as a whole: init and cleanup, tracing, version queries and id/name lookups. Strings go
 * to native code as temporary UTF-16 buffers that are freed after each call. Native strings come
 * back as pointers copied into managed strings, and a pointer value of -1 is read as an empty
 * string. SqlMatchingPieceList and SqlMatchingSnippetList enumerate native linked lists by asking
 * the library for the handle that follows the current one.
 */
using System.Security;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

namespace Quest.QP5
{

    /// <summary>
    /// Owns one native shell for the lifetime of the object; Dispose deletes it. A static flag
    /// shared with Init and Cleanup adds a fixed amount of GC memory pressure once for the process
    /// and removes it again in Cleanup.
    /// </summary>
    public class Shell
        : IDisposable
    {
        /// <summary>
        /// Native shell handle returned by the create call. It is null after the shell is deleted,
        /// and that null is what stops a second delete.
        /// </summary>
        private unsafe QP5S_SHELL* m_shell;

        /// <summary>
        /// Deletes the native shell if one is still held and then nulls the handle. Dispose(false)
        /// calls this.
        /// </summary>
        private unsafe void ReleaseOnFinalize()
        {
            if (m_shell != null)
            {

                NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_DELETE
                    , m_shell
                    , null
                    , null
                );
                // Nulling the handle means a later call, from either dispose path, sees null and
                // skips the delete.
                m_shell = null;
            }
        }

        /// <summary>
        /// Process-wide flag shared by every Shell and by the static Init and Cleanup methods.
        /// Pressure is added only while it is false and removed only while it is true, so add and
        /// remove calls stay paired however many shells are created.
        /// </summary>
        private static bool m_have_memory_pressure = false;
        private static int m_qp5_memory_pressure = 100 * 1024 * 1024; // (100 * 1024 * 1024) = 104,857,600 bytes = 100 MB


        /// <summary>
        /// Creates the native shell for the given language. The first shell, or Init, also
        /// registers the memory pressure.
        /// </summary>
        public unsafe Shell(Language language)
        {
            if ( !m_have_memory_pressure )
            {
                m_have_memory_pressure = true;
                GC.AddMemoryPressure(m_qp5_memory_pressure);
            }
            // The language enum value is passed in the pointer-sized second argument rather than
            // as an address. No shell handle is passed yet because this call is what produces it.
            m_shell = (QP5S_SHELL*)NativeMethods.QP5Proc16(
                (int)QP5_ShellProcs.QP5_SHELLP_CREATE
                , null
                , (void*)(int)language
                , null
            );
        }


        /// <summary>
        /// Performs the same delete-and-null sequence as ReleaseOnFinalize, for the disposing path.
        /// </summary>
        private unsafe void ReleaseOnDispose()
        {
            if (m_shell != null)
            {

                NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_DELETE
                    , m_shell
                    , null
                    , null
                );
                m_shell = null;
            }
        }

        /// <summary>
        /// Exposes the raw shell handle so other wrappers can pass it to the native dispatcher. It
        /// is null after Dispose.
        /// </summary>
        public unsafe QP5S_SHELL* Handle
        {
            get
            {
                return m_shell;
            }
        }


        /// <summary>
        /// Asks the native shell which language it was created with and casts the returned integer
        /// back to the Language enum.
        /// </summary>
        public unsafe Language Language
        {
            get
            {
                int langId = (int)NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_GET_LANGUAGE
                        , m_shell
                        , null
                        , null
                );
                return (Language)langId;
            }

        }


        /// <summary>
        /// Passes no shell handle, so the product-extension flags apply library-wide rather than to
        /// this shell. The flag enum travels as the pointer-sized argument.
        /// </summary>
        public unsafe void SetProductExtensions( 
            ProductExtensions flags )
        {
           NativeMethods.QP5Proc16(
                (int)QP5_NonShellProcs.QP5_SET_PRODUCTTYPE
                , null
                , (void*)(int)flags
                , null
            );
        }


        /// <summary>
        /// Asks this shell for the highest parse-info version it supports. The static
        /// HighestParseInfoVersion asks the library as a whole, with no shell handle.
        /// </summary>
        public unsafe ParseInfoVersion HighestShellParseInfoVersion
        {
            get
            {
                return (ParseInfoVersion)(int)NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELL_GET_HIGHEST_VERSION
                        , m_shell
                        , null
                        , null
                );
            }

        }

        /// <summary>
        /// Library-wide counterpart of HighestShellParseInfoVersion. All three arguments are null.
        /// </summary>
        public static unsafe ParseInfoVersion HighestParseInfoVersion
        {
            get
            {
                return (ParseInfoVersion)(int)NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_GET_HIGHEST_VERSION
                        , null
                        , null
                        , null
                );
            }
        }

    /// <summary>
    /// Requests a parse-info version for this shell. Any nonzero native result becomes true and
    /// zero becomes false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetParseInfoVersion( ParseInfoVersion version )
        {
            return (
                0 != (int)NativeMethods.QP5Proc16(
                         (int)QP5_ShellProcs.QP5_SHELLP_SET_PARSEINFO_VERSION
                        , m_shell
                        , (void*)(int)version
                        , null
                    )
                );
        }

        /// <summary>
        /// Copies the file name into an unmanaged UTF-16 buffer and passes its address. The buffer
        /// is freed right after the call returns, so it is valid only for the duration of that
        /// call.
        /// </summary>
        public unsafe void SetFormatOptionsFile( string filename )
        {
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( filename );
                ushort* ustrFilename = (ushort*)filenameHandle.ToPointer();
                NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_SET_OPTIONS_FROM_FILE
                    , m_shell
                    , ustrFilename
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }
        }

        /// <summary>
        /// Wraps the integer returned by the library as a formatter handle. No shell is involved,
        /// so the result does not depend on any Shell instance.
        /// </summary>
        public static unsafe Formatter GetBuiltinFormatter()
        {
            int formatId = (int)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_GET_BUILTIN_FORMATTER
                    , null
                    , null
                    , null
                );
            return new Formatter( (QP5S_FORMATTER*)formatId );
        }

        /// <summary>
        /// Static counterpart of SetFormatOptionsFile. It passes no shell handle, so the options
        /// file is loaded at library level, and the name buffer is freed after the call.
        /// </summary>
        public static unsafe void LoadFormatOptionsFile( string filename )
        {
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( filename );
                ushort* ustrFilename = (ushort*)filenameHandle.ToPointer();
                NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_LOAD_FORMAT_OPTIONS_FILE
                    , null
                    , ustrFilename
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }
        }

        /// <summary>
        /// The getter and setter use different operation codes: the getter reads the terminator and
        /// the setter sets the field terminator.
        /// </summary>
        public unsafe String ChunkTerminator
        {
            get
            {
                ushort* ustrTerminator = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_TERMINATOR
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrTerminatorAsInt;

                unsafe{
                    ustrTerminatorAsInt = (IntPtr)ustrTerminator;
                }

                string sTerm;
                // A returned pointer equal to -1 is treated as no value and gives an empty string.
                // Any other pointer is read as a null-terminated UTF-16 string and copied into a
                // managed string.
                if( ustrTerminatorAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrTerminator);
                    sTerm = Marshal.PtrToStringUni( outputString );
                }
                else
                    sTerm = "";

                return (String)sTerm;
            }
            // The value is copied to an unmanaged buffer for the call and freed afterwards. The
            // native side receives only the address, which is valid only during the call.
            set
            {
                unsafe{
                    IntPtr termHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrTerm = (ushort*)termHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_FIELD_TERMINATOR
                        , m_shell
                        , ustrTerm
                        , null
                    ); 
                    Marshal.FreeHGlobal(termHandle);
                }

            }
        }

        /// <summary>
        /// Same pattern as the other boolean settings: the getter turns a nonzero result into true,
        /// and the setter sends 1 or 0 as the pointer-sized argument.
        /// </summary>
        public unsafe bool CommentedTerminatorEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (
                    0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_COMMENTEDTERM_ENABLED
                            , m_shell
                            , null
                            , null
                        )
                    );
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The bool is encoded as 1 or 0 and cast to a pointer, so the native side receives
                // an integer flag, not an address.
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_COMMENTEDTERM_ENABLED
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }

        /// <summary>
        /// Reads and writes the shell setting behind the KEEPEQUALS operation codes. A nonzero
        /// result reads as true.
        /// </summary>
        public unsafe bool KeepAllWhitespaceInChunkText
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (
                    0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_KEEPEQUALS
                            , m_shell
                            , null
                            , null
                        )
                    );
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_KEEPEQUALS
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }

        /// <summary>
        /// Toggles the shell's ANSIQUOTES setting through the usual get/set pair. Nonzero reads as
        /// true, and true is sent as 1.
        /// </summary>
        public unsafe bool MySqlAnsiQuotes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (
                    0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_ANSIQUOTES
                            , m_shell
                            , null
                            , null
                        )
                    );
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_ANSIQUOTES
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }

        /// <summary>
        /// Library-wide switch with no shell handle. The flag is sent as 1 or 0 in the second
        /// argument.
        /// </summary>
        public static unsafe void IndentXml( [MarshalAs(UnmanagedType.U1)] bool on_off )
        {
            NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_INDENT_XML
                    , null
                    , (void*)(on_off ? 1 : 0)
                    , null
                );
        }


        /// <summary>
        /// Per-shell boolean setting; the getter maps any nonzero native result to true.
        /// </summary>
        public unsafe bool DecimalPointIsComma
        {
            [return: MarshalAs(UnmanagedType.U1)]
             get
            {
                return (
                    0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_DECIMALPOINT_IS_COMMA
                            , m_shell
                            , null
                            , null
                        )
                    );
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_DECIMALPOINT_IS_COMMA
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }


        /// <summary>
        /// Per-shell flag read and written through the BATCH_TYPE_IS_BATCH operation codes.
        /// </summary>
        public unsafe bool BatchChunkTypeIsBatch
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                    return (0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_BATCH_TYPE_IS_BATCH
                            , m_shell
                            , null
                            , null
                        ));
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_BATCH_TYPE_IS_BATCH
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }


        /// <summary>
        /// Per-shell flag read and written through the BATCH_TYPE_IS_TOPITEM operation codes. It is
        /// stored independently of BatchChunkTypeIsBatch in this wrapper.
        /// </summary>
        public unsafe bool BatchChunkTypeIsTopItem
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ( 0 != (int)NativeMethods.QP5Proc16(
                             (int)QP5_ShellProcs.QP5_SHELLP_GET_BATCH_TYPE_IS_TOPITEM
                            , m_shell
                            , null
                            , null
                        ));
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_BATCH_TYPE_IS_TOPITEM
                        , m_shell
                        , (void*)(value?1:0)
                        , null
                    );
            }
        }

        /// <summary>
        /// Gets or sets the shell's quote string. The getter maps a -1 pointer to empty, and the
        /// setter passes a temporary UTF-16 buffer that is freed after the call.
        /// </summary>
        public unsafe String StringDelimiter
        {
            get
            {
                ushort* ustrDelimiter = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_QUOTE
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrTerminatorAsInt;

                unsafe{
                    ustrTerminatorAsInt = (IntPtr)ustrDelimiter ;
                }

                string sDelimiter;
                if( ustrTerminatorAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrDelimiter);
                    sDelimiter = Marshal.PtrToStringUni( outputString );
                }
                else
                    sDelimiter = "";

                return (String)sDelimiter;
            }
            set
            {
                unsafe{
                    IntPtr delimiterHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrDelimiter = (ushort*)delimiterHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_QUOTE
                        , m_shell
                        , ustrDelimiter
                        , null
                    ); 
                    Marshal.FreeHGlobal(delimiterHandle);
                }

            }
        }

        /// <summary>
        /// Parameter prefix string for this shell, handled with the same string round trip as the
        /// other string settings.
        /// </summary>
        public unsafe String ParameterPrefix
        {
            get
            {
                ushort* ustrPrefix = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_PARAM_PREFIX
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrPrefixAsInt;

                unsafe{
                    ustrPrefixAsInt = (IntPtr)ustrPrefix ;
                }

                string sPrefix;
                if( ustrPrefixAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrPrefix);
                    sPrefix = Marshal.PtrToStringUni( outputString );
                }
                else
                    sPrefix = "";

                return (String)sPrefix;
            }
            set
            {
                unsafe{
                    IntPtr prefixHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrPrefix = (ushort*)prefixHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_PARAM_PREFIX
                        , m_shell
                        , ustrPrefix
                        , null
                    ); 
                    Marshal.FreeHGlobal(prefixHandle);
                }

            }
        }

        /// <summary>
        /// Parameter suffix string, read and written the same way as ParameterPrefix but with its
        /// own operation codes.
        /// </summary>
        public unsafe String ParameterSuffix
        {
            get
            {
                ushort* ustrSuffix = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_PARAM_SUFFIX
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrSuffixAsInt;

                unsafe{
                    ustrSuffixAsInt = (IntPtr)ustrSuffix ;
                }

                string sSuffix;
                if( ustrSuffixAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrSuffix);
                    sSuffix = Marshal.PtrToStringUni( outputString );
                }
                else
                    sSuffix = "";

                return (String)sSuffix;
            }
            set
            {
                unsafe{
                    IntPtr suffixHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrSuffix = (ushort*)suffixHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_PARAM_SUFFIX
                        , m_shell
                        , ustrSuffix
                        , null
                    ); 
                    Marshal.FreeHGlobal(suffixHandle);
                }

            }
        }

        /// <summary>
        /// Parameter escape string, using the same marshalling pattern: a -1 pointer reads as an
        /// empty string, and set buffers are freed after use.
        /// </summary>
        public unsafe String ParameterEscape
        {
            get
            {
                ushort* ustrEscape = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_PARAM_ESCAPE
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrEscapeAsInt;

                unsafe{
                    ustrEscapeAsInt = (IntPtr)ustrEscape ;
                }

                string sEscape;
                if( ustrEscapeAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrEscape);
                    sEscape = Marshal.PtrToStringUni( outputString );
                }
                else
                    sEscape = "";

                return (String)sEscape;
            }
            set
            {
                unsafe{
                    IntPtr escapeHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrEscape = (ushort*)escapeHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_PARAM_ESCAPE
                        , m_shell
                        , ustrEscape
                        , null
                    ); 
                    Marshal.FreeHGlobal(escapeHandle);
                }

            }
        }


        /// <summary>
        /// User regular expression stored under the USER_QUERY_RE operation codes. The text is
        /// passed and returned unchanged, and no regex validation happens in managed code.
        /// </summary>
        public unsafe String UserBatchRegexp
        {
            get
            {
                ushort* ustrRegexp = (ushort*)NativeMethods.QP5Proc16(
                                        (int)QP5_ShellProcs.QP5_SHELLP_GET_USER_QUERY_RE
                                        , m_shell
                                        , null
                                        , null
                                    );
                System.IntPtr ustrRegexpAsInt;

                unsafe{
                    ustrRegexpAsInt = (IntPtr)ustrRegexp ;
                }

                string sRegexp;
                if( ustrRegexpAsInt != new IntPtr(-1))
                    {
                    IntPtr outputString = new IntPtr(ustrRegexp);
                    sRegexp = Marshal.PtrToStringUni( outputString );
                }
                else
                    sRegexp = "";

                return (String)sRegexp;
            }

            set
            {
                unsafe{
                    IntPtr userRegexpHandle = Marshal.StringToHGlobalUni( value );
                    ushort* ustrRegexp = (ushort*)userRegexpHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_SET_USER_QUERY_RE
                        , m_shell
                        , ustrRegexp
                        , null
                    ); 
                    Marshal.FreeHGlobal(userRegexpHandle);
                }

            }
        }


        /// <summary>
        /// Builds an id-to-name map from two parallel native lists: a zero-terminated int array of
        /// chunk type ids and one newline-separated string of names, matched by position.
        /// </summary>
        public unsafe Dictionary<ChunkTypes, String> SupportedChunkTypes
        {
            get
            {
                int* fnGetListOfChunkTypeIds = (int*)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_GET_LIST_OF_CHUNK_TYPE_IDS
                    , m_shell
                    , null
                    , null
                );

                // Counts the ids before the zero terminator. For example, the array 5, 7, 0 gives
                // listTally 2. The first element is checked before the do-while so that an array
                // starting with 0 gives 0.
                int listTally=0;
                if( *fnGetListOfChunkTypeIds != 0 )
                    {
                        do {
                            listTally++;
                        } while( *(fnGetListOfChunkTypeIds + listTally) != 0);
                }

                unsafe {

                    ushort* fnGetChunkTypeNames = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_GET_LIST_OF_CHUNK_TYPE_NAMES
                        , m_shell
                        , null
                        , null
                    );
                    String strUnprocessedChunkTypeNames;
                    // Reads the names as a single string, or as an empty string when the pointer
                    // is -1.
                    if ( (IntPtr)fnGetChunkTypeNames != new IntPtr(-1))
                    {
                        IntPtr chunkTypeNameStringHandle = new IntPtr(fnGetChunkTypeNames);
                        strUnprocessedChunkTypeNames = Marshal.PtrToStringUni( chunkTypeNameStringHandle );
                    }
                    else
                        strUnprocessedChunkTypeNames = "";

                    // Splitting "A\nB" gives two entries; a trailing newline would add an empty
                    // last entry and change the count.
                    string[] arrOfChunkTypes = strUnprocessedChunkTypeNames.Split( new Char[] {'\n'});
                    // Both lists must have the same length, because names are paired with ids only
                    // by index. A mismatch throws rather than building a partial map.
                    if ( arrOfChunkTypes.Length != listTally)
                    {
                        throw new System.ArgumentOutOfRangeException("Chunktype ID and name lists have different length");
                    }
                    // index of string array should match integer list ...
                    Dictionary<ChunkTypes, String> myDictionary = 
                        new Dictionary<ChunkTypes, String>( listTally);
                    // Pairs the i-th id with the i-th name. Dictionary.Add throws if the id list
                    // contains the same id twice.
                    for (int i=0;  i< listTally; i++)
                    {
                        myDictionary.Add( 
                            (ChunkTypes)(*(fnGetListOfChunkTypeIds + i))
                            , arrOfChunkTypes[i]
                        );
                    }

                    return myDictionary;

                } /* end unsafe */
            }

        }

        /// <summary>
        /// Same construction as SupportedChunkTypes; only the names request differs, asking for the
        /// friendly names instead.
        /// </summary>
        public unsafe Dictionary<ChunkTypes, String> SupportedFriendlyChunkTypes
        {
            get
            {
                int* fnGetListOfChunkTypeIds = (int*)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_GET_LIST_OF_CHUNK_TYPE_IDS
                    , m_shell
                    , null
                    , null
                );

                int listTally=0;
                if( *fnGetListOfChunkTypeIds != 0 )
                    {
                        do {
                            listTally++;
                        } while( *(fnGetListOfChunkTypeIds + listTally) != 0);
                }

                unsafe {

                    // The friendly-name list is paired with the same id list, so its order must
                    // match the ids just as the plain names do.
                    ushort* fnGetFriendlyChunkTypeNames = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_GET_LIST_OF_FRIENDLY_CHUNK_TYPE_NAMES
                        , m_shell
                        , null
                        , null
                    );
                    String strUnprocessedChunkTypeNames;
                    if ( (IntPtr)fnGetFriendlyChunkTypeNames != new IntPtr(-1))
                    {
                        IntPtr chunkTypeNameStringHandle = new IntPtr(fnGetFriendlyChunkTypeNames);
                        strUnprocessedChunkTypeNames = Marshal.PtrToStringUni( chunkTypeNameStringHandle );
                    }
                    else
                        strUnprocessedChunkTypeNames = "";

                    string[] arrOfChunkTypes = strUnprocessedChunkTypeNames.Split( new Char[] {'\n'});
                    if ( arrOfChunkTypes.Length != listTally)
                    {
                        throw new System.ArgumentOutOfRangeException("Chunktype ID and name lists have different length");
                    }
                    // index of string array should match integer list ...
                    Dictionary<ChunkTypes, String> myDictionary = 
                        new Dictionary<ChunkTypes, String>( listTally);
                    for (int i=0;  i< listTally; i++)
                    {
                        myDictionary.Add( 
                            (ChunkTypes)(*(fnGetListOfChunkTypeIds + i))
                            , arrOfChunkTypes[i]
                        );
                    }

                    return myDictionary;

                } /* end unsafe */
            }

        }

        /// <summary>
        /// Splits a file into chunks in native code. Only the full path is passed, and reading the
        /// file is left to the library.
        /// </summary>
        public unsafe ChunkList Chunks( System.IO.FileInfo file )
        {
            String filename = file.FullName;

            int chunkCount = 0;
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( filename );
                ushort* ustrFilename = (ushort*)filenameHandle.ToPointer();
                chunkCount = (int)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_FILE_TO_CHUNKS
                    , m_shell
                    , ustrFilename
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }

            // A zero result means no chunk list was produced, and callers receive null instead of
            // an empty ChunkList.
            if ( chunkCount == 0)
            {
                return null;
            }

            // The nonzero value returned by the native call is the chunk-list handle itself, and
            // ChunkList wraps it directly.
            return new ChunkList((QP5S_CHUNKLIST*)chunkCount);
        }

        /// <summary>
        /// Splits text into chunks, then sets the requested parse-info version and build flags on
        /// the new list before wrapping it. Both settings need the list handle, so they can only
        /// follow a successful split.
        /// </summary>
        public unsafe ChunkList Chunks(
            String text
            , ParseInfoVersion piVersion
            , ParseInfoFlag piFlags
        )
        {
            int chunkCount = 0;
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( text );
                ushort* ustrText = (ushort*)filenameHandle.ToPointer();
                chunkCount = (int)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_STRING_TO_CHUNKS
                    , m_shell
                    , ustrText
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }

            if ( chunkCount == 0)
            {
                return null;
            }

            // The chunk-list handle goes in the first argument slot, where shell calls put the
            // shell handle.
            NativeMethods.QP5Proc16(
                (int)QP5_ChunkProcs.QP5_CHUNK_REQ_PARSE_INFO_VERSION
                , (void*)chunkCount
                , (void*)(int)piVersion
                , null
            );
            // The build flags are sent as a second step after the version request, on the same
            // list.
            NativeMethods.QP5Proc16(
                (int)QP5_ChunkProcs.QP5_CHUNK_PARSE_INFO_BUILD_FLAG
                , (void*)chunkCount
                , (void*)(int)piFlags
                , null
            );

            return new ChunkList((QP5S_CHUNKLIST*)chunkCount);
        }

        /// <summary>
        /// Same as the three-argument overload but sets only the parse-info version and leaves the
        /// build flags at whatever the library applies.
        /// </summary>
        public unsafe ChunkList Chunks(
            String text
            , ParseInfoVersion piVersion
        )
        {
            int chunkCount = 0;
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( text );
                ushort* ustrText = (ushort*)filenameHandle.ToPointer();
                chunkCount = (int)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_STRING_TO_CHUNKS
                    , m_shell
                    , ustrText
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }

            if ( chunkCount == 0)
            {
                return null;
            }

            NativeMethods.QP5Proc16(
                (int)QP5_ChunkProcs.QP5_CHUNK_REQ_PARSE_INFO_VERSION
                , (void*)chunkCount
                , (void*)(int)piVersion
                , null
            );

            return new ChunkList((QP5S_CHUNKLIST*)chunkCount);
        }

        /// <summary>
        /// Plain text-to-chunks split with no parse-info request. It returns null when the native
        /// result is zero.
        /// </summary>
        public unsafe ChunkList Chunks(
            String text
        )
        {
            int chunkCount = 0;
            unsafe{
                IntPtr filenameHandle = Marshal.StringToHGlobalUni( text );
                ushort* ustrText = (ushort*)filenameHandle.ToPointer();
                chunkCount = (int)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_STRING_TO_CHUNKS
                    , m_shell
                    , ustrText
                    , null
                ); 
                Marshal.FreeHGlobal(filenameHandle);
            }

            if ( chunkCount == 0)
            {
                return null;
            }

            return new ChunkList((QP5S_CHUNKLIST*)chunkCount);
        }

        /// <summary>
        /// Initialises the library with the given code passed as the pointer-sized argument, then
        /// registers memory pressure if no shell or earlier Init has already done so.
        /// </summary>
        public static unsafe void Init( 
            int license_code
        )
        {
            NativeMethods.QP5Proc16(
                (int)QP5_NonShellProcs.QP5_INIT
                , null
                , (void*)license_code
                , null
            );
            if ( !m_have_memory_pressure )
            {
                m_have_memory_pressure = true;
                GC.AddMemoryPressure(m_qp5_memory_pressure);
            }

        }

        /// <summary>
        /// Same as Init(int), with the quiet flags as the argument.
        /// </summary>
        public static void Init(ParseInfoQuietFlag flags)
        {
            // The quiet-flag enum is cast to its integer value and goes down the same path as a
            // license code.
            Init((int)flags);
        }

        /// <summary>
        /// Initialises the library with no argument and registers memory pressure once, like the
        /// other Init overloads.
        /// </summary>
        public static unsafe void Init()
        {
            NativeMethods.QP5Proc16(
                (int)QP5_NonShellProcs.QP5_INIT
                , null
                , null
                , null
            );
            if ( !m_have_memory_pressure )
            {
                m_have_memory_pressure = true;
                GC.AddMemoryPressure(m_qp5_memory_pressure);
            }

        }

        /// <summary>
        /// Shuts down the library, then removes the memory pressure only if it is currently
        /// registered. Resetting the flag lets a later Init or new Shell add it again.
        /// </summary>
        public static unsafe void Cleanup()
        {
            NativeMethods.QP5Proc16(
                (int)QP5_NonShellProcs.QP5_CLEANUP
                , null
                , null
                , null
            );
            if ( m_have_memory_pressure )
            {
                m_have_memory_pressure = false;
                GC.RemoveMemoryPressure(m_qp5_memory_pressure);
            }
        }

        /// <summary>
        /// Starts or stops the library's runtime check, logging to the given path. The path buffer
        /// and the 1/0 flag fill the second and third arguments, and the path buffer is freed once
        /// the call returns.
        /// </summary>
        public static unsafe void RuntimeCheck(
            string logfile_path
            ,   [MarshalAs(UnmanagedType.U1)] 
            bool on_off
        )
        {
                unsafe{
                    IntPtr logfileHandle = Marshal.StringToHGlobalUni( logfile_path );
                    ushort* ustrLogFilepath = (ushort*)logfileHandle.ToPointer();
                    NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_RUNTIME_CHECK
                        , null
                        , ustrLogFilepath
                        , (void*)(on_off ? 1 : 0)
                    ); 
                    Marshal.FreeHGlobal(logfileHandle);
                }
        }
    
        /// <summary>
        /// Returns the library's runtime probe message as a managed copy, or an empty string when
        /// the returned pointer is -1.
        /// </summary>
        public static unsafe string RuntimeProbe()
        {
            ushort* ustrMessage = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_RUNTIME_PROBE
                        , null
                        , null
                        , null
            );

            string sMessage;
            unsafe{
                IntPtr ustrTerminatorAsInt = (IntPtr)ustrMessage ;
                if(ustrTerminatorAsInt != new IntPtr(-1))
                {
                    IntPtr inputString = new IntPtr( ustrMessage );
                    sMessage = Marshal.PtrToStringUni( inputString );
                }
                else
                {
                    sMessage = "";
                }
            }

            return (String)sMessage;
        }

        /// <summary>
        /// Sets language extension flags on this shell, passing the enum's integer value as the
        /// pointer-sized argument.
        /// </summary>
        public unsafe void SetLanguageExtensions(
            LanguageExtensions flags
        )
        {
            NativeMethods.QP5Proc16(
                (int)QP5_ShellProcs.QP5_SHELLP_SET_LANGUAGE_FLAGS
                , m_shell
                , (void*)(int)flags
                , null
            );
        }

        /// <summary>
        /// Turns native tracing on or off, writing to the given log path. The path is marshalled
        /// the same way as in RuntimeCheck.
        /// </summary>
        public static unsafe void Trace(
            string logfile_path
            ,   [MarshalAs(UnmanagedType.U1)] 
                bool on_off
        )
        {
            unsafe{
                IntPtr logfileHandle = Marshal.StringToHGlobalUni( logfile_path );
                ushort* ustrLogFilepath = (ushort*)logfileHandle.ToPointer();
                NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_TRACE
                    , null
                    , ustrLogFilepath
                    , (void*)(on_off ? 1 : 0)
                ); 
                Marshal.FreeHGlobal(logfileHandle);
            }
        }


        public static void TruncateTracefile()
        {
        }


        /// <summary>
        /// Sends a marker string to the native trace. The buffer is freed after the call, so the
        /// library receives it only for the duration of the call.
        /// </summary>
        public static unsafe void TraceMark( 
            string mark
        )
        {
            unsafe{
                IntPtr markHandle = Marshal.StringToHGlobalUni( mark );
                ushort* ustrMark = (ushort*)markHandle.ToPointer();
                NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_TRACE_MARK
                    , null
                    , ustrMark
                    , null
                ); 
                Marshal.FreeHGlobal(markHandle);
            }
        }

        /// <summary>
        /// Returns the native time value as an int; its unit and origin are defined by the library.
        /// </summary>
        public static unsafe int Time
        {
            get
            {
                return (int)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_TIME
                    , null
                    , null
                    , null
                );
            }
        }

        /// <summary>
        /// Reads the library's version string with the usual -1-means-empty rule.
        /// </summary>
        public static unsafe string ProductVersion
        {
            get
            {
                ushort* ustrProductVersion = (ushort*)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_GET_PRODUCT_VERSION
                    , null
                    , null
                    , null
                );

                string sVersion;
                unsafe{
                    IntPtr ustrTerminatorAsInt = (IntPtr)ustrProductVersion ;
                    if(ustrTerminatorAsInt != new IntPtr(-1))
                    {
                        IntPtr inputString = new IntPtr( ustrProductVersion );
                        sVersion = Marshal.PtrToStringUni( inputString );
                    }
                    else
                    {
                        sVersion = "";
                    }
                }
                return (String)sVersion;
            }
        }

        /// <summary>
        /// Same as ProductVersion but asks for the full version text.
        /// </summary>
        public static unsafe string FullProductVersion
        {
            get
            {
                ushort* ustrProductVersion = (ushort*)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_GET_FULL_PRODUCT_VERSION
                    , null
                    , null
                    , null
                );

                string sVersion;
                unsafe{
                    IntPtr ustrTerminatorAsInt = (IntPtr)ustrProductVersion ;
                    if(ustrTerminatorAsInt != new IntPtr(-1))
                    {
                        IntPtr inputString = new IntPtr( ustrProductVersion );
                        sVersion = Marshal.PtrToStringUni( inputString );
                    }
                    else
                    {
                        sVersion = "";
                    }
                }
                return (String)sVersion;
            }
        }

        /// <summary>
        /// Returns an empty string without calling into the native library.
        /// </summary>
        public String FormatterTag
        {
            get
            {
                return "";
            }
        }


        /// <summary>
        /// Looks up a chunk type id by name, freeing the name buffer before returning the id the
        /// library reports.
        /// </summary>
        public static unsafe int GetChunkTypeIdByString( string s)
        {
            unsafe{
                IntPtr InputStringHandle = Marshal.StringToHGlobalUni( s );
                ushort* ustrInput = (ushort*)InputStringHandle.ToPointer();
                int iChunkTypeId = (int)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_CHUNK_TYPE_ID_BY_NAME
                    , null
                    , ustrInput
                    , null
                ); 
                Marshal.FreeHGlobal(InputStringHandle);
                return iChunkTypeId;
            }
        }

        /// <summary>
        /// Maps an id to its chunk type name; a -1 pointer gives an empty string rather than null.
        /// </summary>
        public static unsafe String GetChunkTypeStringById( int id )
        {
            ushort* ustrChunkTypeName = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_CHUNK_TYPE_NAME_BY_ID
                        , null
                        , (void*)id
                        , null
            );

            string sChunkTypeName;
            unsafe{
                IntPtr ustrTerminatorAsInt = (IntPtr)ustrChunkTypeName ;
                if(ustrTerminatorAsInt != new IntPtr(-1))
                {
                    IntPtr inputString = new IntPtr( ustrChunkTypeName );
                    sChunkTypeName = Marshal.PtrToStringUni( inputString );
                }
                else
                {
                    sChunkTypeName = "";
                }
            }

            return (String)sChunkTypeName;
        }

        /// <summary>
        /// Friendly-name version of GetChunkTypeStringById, using the same id argument and the same
        /// empty-string fallback.
        /// </summary>
        public static unsafe String GetChunkTypeFriendlyStringById( int id )
        {
            ushort* ustrChunkTypeName = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_CHUNK_TYPE_FRIENDLY_NAME_BY_ID
                        , null
                        , (void*)id
                        , null
            );

            string sChunkTypeName;
            unsafe{
                IntPtr ustrTerminatorAsInt = (IntPtr)ustrChunkTypeName ;
                if(ustrTerminatorAsInt != new IntPtr(-1))
                {
                    IntPtr inputString = new IntPtr( ustrChunkTypeName );
                    sChunkTypeName = Marshal.PtrToStringUni( inputString );
                }
                else
                {
                    sChunkTypeName = "";
                }
            }

            return (String)sChunkTypeName;
        }


        /// <summary>
        /// Looks up a language by name and casts the library's integer result to Language without
        /// range checking.
        /// </summary>
        public static unsafe Language GetLanguageIdByString( string s)
        {
            unsafe{
                IntPtr InputStringHandle = Marshal.StringToHGlobalUni( s );
                ushort* ustrInput = (ushort*)InputStringHandle.ToPointer();
                int iLanguageId = (int)NativeMethods.QP5Proc16(
                    (int)QP5_NonShellProcs.QP5_GET_LANGUAGE_BY_NAME
                    , null
                    , ustrInput
                    , null
                ); 
                Marshal.FreeHGlobal(InputStringHandle);
                return (Language)iLanguageId;
            }
        }

        /// <summary>
        /// Returns the name of a language id, or an empty string when the library answers with a -1
        /// pointer.
        /// </summary>
        public static unsafe String GetLanguageStringById( Language id )
        {
            ushort* ustrLanguageName = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_NonShellProcs.QP5_GET_LANGUAGE_BY_ID
                        , null
                        , (void*)(int)id
                        , null
            );

            string sLanguageName;
            unsafe{
                IntPtr ustrTerminatorAsInt = (IntPtr)ustrLanguageName ;
                if(ustrTerminatorAsInt != new IntPtr(-1))
                {
                    IntPtr inputString = new IntPtr( ustrLanguageName );
                    sLanguageName = Marshal.PtrToStringUni( inputString );
                }
                else
                {
                    sLanguageName = "";
                }
            }

            return (String)sLanguageName;
        }

        /// <summary>
        /// Converts an XML snippet to SQL text using this shell's settings.
        /// </summary>
        public unsafe String BuildSqlFromXml( String xml_snippet )
        {
            unsafe{
                IntPtr strHandle = Marshal.StringToHGlobalUni( xml_snippet );
                ushort* ustrInput = (ushort*)strHandle.ToPointer();
                ushort* ustrOutput = (ushort*)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_XML_TO_SQL
                    , m_shell
                    , ustrInput
                    , null
                ); 

                // The input buffer is released before the result pointer is read; the result is a
                // separate pointer returned by the call.
                Marshal.FreeHGlobal(strHandle);

                string sQuery;
                if((IntPtr)ustrOutput != new IntPtr(-1))
                {
                    IntPtr outputString = new IntPtr( ustrOutput );
                    sQuery = Marshal.PtrToStringUni( outputString );
                }
                else
                {
                    sQuery = "";
                }

                return (String)sQuery;
            }
        }


        /// <summary>
        /// Converts SQL text to tagged XML, passing the tagging style as the third argument. Output
        /// handling matches BuildSqlFromXml.
        /// </summary>
        public unsafe string TagSql(
            string SQL_text
            , SqlTaggingStyle setting
        )
        {
            unsafe{
                IntPtr strHandle = Marshal.StringToHGlobalUni( SQL_text );
                ushort* ustrSql = (ushort*)strHandle.ToPointer();
                ushort* ustrXml = (ushort*)NativeMethods.QP5Proc16(
                    (int)QP5_ShellProcs.QP5_SHELLP_SQL_TO_XML
                    , m_shell
                    , ustrSql
                    , (void*)(int)setting
                ); 

                Marshal.FreeHGlobal(strHandle);

                string sXmlResult;
                if((IntPtr)ustrXml != new IntPtr(-1))
                {
                    IntPtr outputString = new IntPtr( ustrXml );
                    sXmlResult = Marshal.PtrToStringUni( outputString );
                }
                else
                {
                    sXmlResult = "";
                }

                return (String)sXmlResult;
            }
        }

        /// <summary>
        /// Creates an XPath object bound to this shell instance.
        /// </summary>
        public XPathObj CreateEmptyXPathObject()
        {
            return new XPathObj( this );
        }

        /// <summary>
        /// With disposing true, the native shell is deleted directly. Otherwise the work goes to
        /// ReleaseOnFinalize, which does the same delete. Either way the handle is nulled, so
        /// repeated calls are harmless.
        /// </summary>
        protected virtual unsafe void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            if (disposing)
            {
                if (m_shell != null)
                {

                    NativeMethods.QP5Proc16(
                        (int)QP5_ShellProcs.QP5_SHELLP_DELETE
                        , m_shell
                        , null
                        , null
                    );
                    m_shell = null;
                }
            }
            else
            {
                  ReleaseOnFinalize();
            }

            return;
        }
        public void Dispose()
        {
        // Do not change this code.
         Dispose(true);
         // Once the shell is released here, the runtime is told not to finalize this object.
         GC.SuppressFinalize(this);
        }
    
    }   // C# Shell}

    /// <summary>
    /// A collection that is also its own enumerator over native pieces. It holds the chunk
    /// reference in m_parent, and each Piece it creates is handed this list.
    /// </summary>
    public class SqlMatchingPieceList
        : System.Collections.IEnumerable 
        , System.Collections.IEnumerator
        , IDisposable

    {
        private Chunk m_parent; // for garbage collection, etc
        /// <summary>
        /// First piece of the native list, handed in by the constructor; enumeration always
        /// restarts from it.
        /// </summary>
        private Piece m_firstPiece;
        /// <summary>
        /// Enumeration cursor; null means positioned before the first piece.
        /// </summary>
        private Piece m_currentPiece;

        /// <summary>
        /// Drops all three managed references; Dispose(false) calls this, and nothing native is
        /// freed.
        /// </summary>
        private void ClearOnFinalize()
        {
            m_firstPiece = null;
            m_currentPiece = null;
            m_parent = null;

        }

        /// <summary>
        /// first_piece must not be null, because its m_parent field is written immediately.
        /// </summary>
        internal SqlMatchingPieceList( Piece first_piece, Chunk parent)
        {
            m_firstPiece = first_piece;
            // Links the first piece back to this list, the same link MoveNext gives each later
            // piece through the Piece constructor.
            m_firstPiece.m_parent = this;

            m_currentPiece = null;

            m_parent = parent;
        }

        private void ClearOnDispose()
        {
            m_firstPiece = null;
            m_currentPiece = null;
            m_parent = null;

        }

        /// <summary>
        /// Returns this list rather than a new enumerator, and rewinds the cursor so each new
        /// enumeration starts from the first piece.
        /// </summary>
        public virtual System.Collections.IEnumerator GetEnumerator()
        {
            m_currentPiece = null;
            return (IEnumerator)this;
        }

        /// <summary>
        /// Returns null before the first MoveNext or after Reset.
        /// </summary>
        public virtual object Current
        { 
            get
            { 
                return m_currentPiece; 
            }
        }


        /// <summary>
        /// Reset clears the cursor, so the next MoveNext yields the first piece again, just like
        /// the very first MoveNext, which starts from null.
        /// </summary>
        public virtual void Reset()
        {
            m_currentPiece = null;
        }

        /// <summary>
        /// The first call yields m_firstPiece. Each later call asks the library for the piece after
        /// the current one. For pieces A then B: true with A, true with B, then false with Current
        /// still B.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
        { 
            if (m_currentPiece == null)
            { 
                m_currentPiece = m_firstPiece; 
                return true; 
            }
            else
            { 
                unsafe { 

                    // The current piece's native handle is the key used to ask for the next one.
                    int nxt = (int)NativeMethods.QP5Proc16(
                        (int)QP5_PieceProcs.QP5_PIECE_NEXT_PIECE
                        , m_currentPiece.m_piece
                        , null
                        , null
                    );

                    // Zero marks the end; the cursor is left on the last piece.
                    if (nxt != 0)
                    { 
                        // Each step wraps the native handle in a new Piece, so Current returns a
                        // different object on each step even when the same native piece comes
                        // round again.
                        m_currentPiece = new Piece((QP5S_PIECE*)nxt, this); 

                        return true; 
                    }
                    else 
                        return false; 
                } 
            }
        }

        /// <summary>
        /// Both branches clear the same three references; only managed fields are touched.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            // Release our aggregates here.
            // You have a moral obligation to set pointers to NULL after deleting 
            // (already destructed) C++ objects to avoid accidentally calling 
            // these objects again during GC.

            if (disposing)
            {
                m_firstPiece = null;
                m_currentPiece = null;
                m_parent = null;

            }
            else
            {
                  ClearOnFinalize();
            }

            return;
        }
        public void Dispose()
        {
        // Do not change this code.
         Dispose(true);
         GC.SuppressFinalize(this);
        }

    }   // class SqlMatchingPieceList

    /// <summary>
    /// Thin wrapper over a native snippet handle. Each property calls into the library on every
    /// access, and Dispose does not release the handle.
    /// </summary>
    public class Snippet
        : System.IDisposable
    {
        /// <summary>
        /// Handle supplied by the constructor and never changed or cleared by this class.
        /// </summary>
        unsafe QP5S_SNIPPET* m_snippet;

        internal unsafe Snippet( QP5S_SNIPPET* snippetHandle )
        {
            m_snippet = snippetHandle;
        }

        void ReleaseOnFinalize()
        {

        }

        void ReleaseOnDispose()
        {

        }

        /// <summary>
        /// Copies the snippet's text from native memory on each access; a -1 pointer gives an empty
        /// string.
        /// </summary>
        public unsafe string Text
        {
            get
            {
                ushort* ustrSnippetText = (ushort*)NativeMethods.QP5Proc16(
                        (int)QP5_SnippetProcs.QP5_SNIPPET_GET_TEXT
                        , m_snippet
                        , null
                        , null
                );

                string sSnippetText;
                unsafe{
                    IntPtr ustrTerminatorAsInt = (IntPtr)ustrSnippetText ;
                    if(ustrTerminatorAsInt != new IntPtr(-1))
                    {
                        IntPtr inputString = new IntPtr( ustrSnippetText );
                        sSnippetText = Marshal.PtrToStringUni( inputString );
                    }
                    else
                    {
                        sSnippetText = "";
                    }
                }

                return (String)sSnippetText;
            }
        }

        /// <summary>
        /// Line number reported by the library for this snippet.
        /// </summary>
        public unsafe int Line
        {
            get
            {
                return (int)NativeMethods.QP5Proc16(
                    (int)QP5_SnippetProcs.QP5_SNIPPET_GET_LINE_NO
                    , m_snippet
                    , null
                    , null
                );
            }
        }

        /// <summary>
        /// Column number reported by the library for this snippet.
        /// </summary>
        public unsafe int Column
        {
            get
            {
                return (int)NativeMethods.QP5Proc16(
                    (int)QP5_SnippetProcs.QP5_SNIPPET_GET_COL_NO
                    , m_snippet
                    , null
                    , null
                );
            }
        }

        /// <summary>
        /// Offset reported by the library for this snippet; the library defines whether it counts
        /// characters or bytes.
        /// </summary>
        public unsafe int Offset
        {
            get
            {
                return (int)NativeMethods.QP5Proc16(
                    (int)QP5_SnippetProcs.QP5_SNIPPET_GET_OFFSET
                    , m_snippet
                    , null
                    , null
                );
            }
        }

        /// <summary>
        /// Size of the snippet as reported by the library.
        /// </summary>
        public unsafe int Size
        {
            get
            {
                return (int)NativeMethods.QP5Proc16(
                    (int)QP5_SnippetProcs.QP5_SNIPPET_GET_SIZE
                    , m_snippet
                    , null
                    , null
                );
            }
        }

        /// <summary>
        /// Raw handle used by SqlMatchingSnippetList to request the next snippet.
        /// </summary>
        public unsafe QP5S_SNIPPET* Handle
        {
            get
            {
                return m_snippet;
            }
        }


        /// <summary>
        /// Does nothing with the handle, so disposing a Snippet leaves the native snippet as it is.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            return;
        }
        public void Dispose()
        {
        // Do not change this code.
         Dispose(true);
         GC.SuppressFinalize(this);
        }
    }   // end class Snippet

    /// <summary>
    /// Self-enumerating list over native snippets, linked through the library's next-snippet
    /// operation. Unlike the piece list it does not reset the cursor in GetEnumerator.
    /// </summary>
    public class SqlMatchingSnippetList 
        : System.Collections.IEnumerable 
        , System.Collections.IEnumerator
        , IDisposable
    {
        private Chunk m_parent; // for garbage collection, etc
        private Snippet m_firstSnippet;
        private Snippet m_currentSnippet;

        /// <summary>
        /// Clears only the first-snippet reference; the cursor keeps its value.
        /// </summary>
        private void ClearOnFinalize()
        {
            m_firstSnippet = null;
        }

        /// <summary>
        /// Starts with the cursor before the first snippet, so the first MoveNext returns
        /// first_snippet.
        /// </summary>
        internal SqlMatchingSnippetList( Snippet first_snippet)
        {
            m_firstSnippet = first_snippet;

            m_currentSnippet = null;

        }

        private void ClearOnDispose()
        {
            m_firstSnippet = null;
        }

        /// <summary>
        /// Returns this object as it is. A second foreach continues from the current cursor unless
        /// Reset is called first.
        /// </summary>
        public virtual System.Collections.IEnumerator GetEnumerator()
        { 
            return (IEnumerator)this; 
        }

        /// <summary>
        /// Null until the first MoveNext, and again after Reset.
        /// </summary>
        public virtual object Current
        { 
            get
            { 
                return m_currentSnippet; 
            }
        }

        public virtual void Reset()
        { 
            m_currentSnippet = null; 
        }

        /// <summary>
        /// The first call returns true and exposes m_firstSnippet even if that reference is null.
        /// Later calls follow the native next-snippet link from the current handle.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool MoveNext()
        { 
            if (m_currentSnippet == null)
            { 
                m_currentSnippet = m_firstSnippet; 
                return true; 
            }
            else
            { 
                // The next snippet's handle comes back as a full-width pointer.
                QP5S_SNIPPET* nxt = (QP5S_SNIPPET*)NativeMethods.QP5Proc16(
                    (int)QP5_SnippetProcs.QP5_SNIPPET_NEXT_SNIPPET
                    , m_currentSnippet.Handle
                    , null
                    , null
                );

                // A null handle marks the end of the list; the last snippet stays as Current
                // after this returns false.
                if (nxt != null)
                { 
                    m_currentSnippet = new Snippet(nxt); 
                    return true; 
                } 
                else
                    return false;
            }
        }

        /// <summary>
        /// Clears only m_firstSnippet on both paths; the current snippet reference remains until
        /// the object is collected.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
            )
        {
            // Release our aggregates here.
            // You have a moral obligation to set pointers to NULL after deleting 
            // (already destructed) C++ objects to avoid accidentally calling 
            // these objects again during GC.

            if (disposing)
            {
                m_firstSnippet = null;

            }
            else
            {
                  ClearOnFinalize();
            }

            return;
        }

        public void Dispose()
        {
        // Do not change this code.
         Dispose(true);
         GC.SuppressFinalize(this);
        }
    }   // class SqlMatchingSnippetList

}   // namespace QP5
