namespace Quest.Toad.Doe.Testing
{
    /// <summary>
    /// The test controller an object dialog names for its tests.
    /// </summary>
    public interface IDoeTestController
    {
        DoeTest CreateTest(IDoeFormTesting form = null);
    }
}
