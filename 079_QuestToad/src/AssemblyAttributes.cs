using Quest.Toad.Loading;

// The host runs PluginInit when it loads this assembly (AssemblyInit reads the attribute).
[assembly: ToadInit("Quest.Toad.Loading.PluginInit")]
