using Quest.Toad.Loading;

// The host runs CoreInit when it loads this assembly (AssemblyInit reads the attribute).
[assembly: ToadInit("Quest.Toad.Loading.CoreInit")]
