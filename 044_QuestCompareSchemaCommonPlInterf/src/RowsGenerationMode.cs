/*
 * The default value is UsePkBased, the member numbered zero.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{

    public enum RowsGenerationMode { UsePkBased, UseUKBased, UseNonUniqeBased, UseAllColumnsBased }
}
