using Quest.Toad.Loading;

// The host runs CommonInit when it loads this assembly (AssemblyInit reads the attribute).
[assembly: ToadInit("Quest.Toad.CommonInit")]
