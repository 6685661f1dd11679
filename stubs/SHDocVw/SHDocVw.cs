// Stand-in for the Internet Explorer browser control's interop types (SHDocVw).
namespace SHDocVw
{
    public enum OLECMDID
    {
        OLECMDID_SAVEAS = 4,
        OLECMDID_PRINT = 6,
        OLECMDID_PRINTPREVIEW = 7,
        OLECMDID_CUT = 11,
        OLECMDID_COPY = 12,
        OLECMDID_PASTE = 13,
        OLECMDID_HIDETOOLBARS = 24
    }

    [System.Flags]
    public enum OLECMDF
    {
        OLECMDF_SUPPORTED = 1,
        OLECMDF_ENABLED = 2
    }

    public enum OLECMDEXECOPT
    {
        OLECMDEXECOPT_PROMPTUSER = 1,
        OLECMDEXECOPT_DONTPROMPTUSER = 2
    }

    /// <summary>
    /// The real enum's states 2 and 3 (loaded, interactive) are absent here.
    /// </summary>
    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0,
        READYSTATE_LOADING = 1,
        READYSTATE_COMPLETE = 4
    }

    public interface IOleCommandTarget
    {
        void Exec(ref System.Guid commandGroup, int commandId, int options, ref object input, ref object output);
    }
}
