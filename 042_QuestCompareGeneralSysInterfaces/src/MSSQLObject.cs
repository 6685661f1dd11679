namespace Quest.Compare.General.SysInterfaces
{
  /// <summary>
  /// Values are implicit, starting at 0 in declaration order, so inserting or reordering members
  /// changes the numbers of all later members. Each kind is followed by its plural.
  /// </summary>
  public enum MSSQLObject
  {
    // General Tables
    Unknown,                //"Unknown"
    Database,               //"Database"
    Databases,              //"Databases"
    User,                   //"User"
    Users,                  //"Users"
    Role,                   //"Role"
    Roles,                  //"Roles"
	Schema,                 //"Schema"
	Schemas,                //"Schemas"
    Table,                  //"Table"
    Tables,                 //"Tables"

    // Program Units
    StoredProcedure,        //"Stored Procedure"
    StoredProcedures,       //"Stored Procedures"

    CLRStoredProcedure,     //"CLR Stored Procedure"
    CLRStoredProcedures,     //"CLR Stored Procedures"

    UserDefinedFunction,    //UserDefinedFunction
    UserDefinedFunctions,

    CLRUserDefinedFunction, //CLRUserDefinedFunction
    CLRUserDefinedFunctions,

    UserDefinedDatatype,    //"User-Defined Datatype";
    UserDefinedDatatypes,   //"User-Defined Datatypes"

    View,                   //"View"
    Views,                  //"Views"
    Rule,                   //"Rule"
    Rules,                  //"Rules"
    Default,                //"Default"
    Defaults,               //"Defaults"

    Column,                 //"Column"
    Columns,                //"Columns"
    Parameter,              //"Parameter"
    Parameters,             //"Parameters"
    Index,                  //"Index"
    Indexes,                //"Indexes"
    Constraint,             //"Constraint"
    Constraints,            //"Constraints"
    /// <summary>
    /// Has the same display text as Default, so the two cannot be told apart by that text.
    /// </summary>
    DRIDefault,             //"Default"
    DRIDefaults,            //"Defaults"
    Key,                    //"Key"
    Keys,                   //"Keys"
    Check,                  //"Check"
    Checks,                 //"Checks"

    Trigger,                //"Trigger"
    Triggers,               //"Triggers"

    CLRTrigger,             //"CLRTrigger"
    CLRTriggers,            //"CLRTriggers"

    DDLTrigger,             //"DDLTrigger"
    DDLTriggers,            //"DDLTriggers"

    DDLCLRTrigger,          //"DDLCLRTrigger"
    DDLCLRTriggers,         //"DDLCLRTriggers"

    GrantHolder,            //"Grants Holder"
    GrantHolders,           //"Grants Holders"
    Grant,                  //"Grant"
    Grants,                 //"Grants"

    Statistic,              //"Statistic"
    Statistics,             //"Statistics"
    ExtendedProperty,       //"ExtendedProperty"
    ExtendedProperties,     //"ExtendedProperties"

    XMLSchemaCollection,    //"XMLSchemaCollection"
    XMLSchemaCollections,   //"XMLSchemaCollections"

    XMLIndex,               //"XMLIndex"
    XMLIndexes,             //"XMLIndexes"

    NETAssembly,            //".NET Assembly"
    NETAssemblies,          //".NET Assemblies"

    NETAssemblyFile,        //".NET Assembly File"
    NETAssemblyFiles        //".NET Assembly Files"
  }
}
