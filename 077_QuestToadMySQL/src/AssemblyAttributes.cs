using Quest.Toad.Loading;

// The host runs MySQLInit when it loads this assembly (AssemblyInit reads the attribute).
[assembly: ToadInit("Quest.Toad.MySQL.MySQLInit")]
