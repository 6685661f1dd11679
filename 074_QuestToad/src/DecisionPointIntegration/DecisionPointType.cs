/*
 * Two data kinds, with explicit numbers: static data is 0 and a refreshable query is 1.
 */
namespace Quest.Toad.DecisionPointIntegration
{
    public enum DecisionPointType
    {
        STATIC_DATA = 0,
    	REFRESHABLE_QUERY = 1 
    }
}
