using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The outcome of comparing one pair: its row counts, or the error that stopped it.
    /// </summary>
    public class WizardResults
    {
        public DataCompareProject Project { get; set; }
        public ObjectWithColumnsPair PairTable { get; set; }
        public long SourceOnly { get; set; }
        public long Different { get; set; }
        public long TargetOnly { get; set; }
        public long Equal { get; set; }
        public string ErrorMessage { get; set; }
    }
}
