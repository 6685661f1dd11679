using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// The values are stored numerically, so existing numbers must not change. Numbers 0 to 54 are
  /// all used, so a new option should take 55.
  /// </summary>
  [Serializable]
  /// <summary>
  /// Перечень идексов для опций
  /// </summary>
  public enum PlOptionIdx
  {
    /// <summary>
    /// Не определено
    /// </summary>
    None = -1,    //Not defined

    //Common options

    /// <summary>
    /// Игнорировать индексы
    /// </summary>
    IgnoreIndexes = 0,  //IgnoreIndexes
    /// <summary>
    /// Игнорировать триггеры
    /// </summary>
    IgnoreTriggers = 1, //IgnoreTriggers
    /// <summary>
    /// Игнорировать внешние ключи
    /// </summary>
    IgnoreForeignKeys = 2,  //IgnoreForeignKeys
    /// <summary>
    /// Игнорировать разрешения
    /// </summary>
    IgnorePermissions = 3,  //IgnorePermissions
    /// <summary>
    /// Игнорировать названия ограничений
    /// </summary>
    IgnoreConstraintNames = 4,  //IgnoreConstraintNames
    /// <summary>
    /// Игнорировать порядок столбцов
    /// </summary>
    IgnoreColumnOrder = 5,    //IgnoreColumnOrder
    /// <summary>
    /// Игнорировать заметки
    /// </summary>
    IgnoreRemarks = 6,      //IgnoreRemarks
    /// <summary>
    /// Игнорировать пробелы
    /// </summary>
    IgnoreWhiteSpaces = 7,    //IgonreWhiteSpaces

    /// <summary>
    /// The value is 31 even though it sits among the 0 to 7 block. Values are not in declaration
    /// order.
    /// </summary>
    IgnoreTexstsCASE = 31,

    /// <summary>
    /// Игнорировать расположение файлов
    /// </summary>
    IgnoreTablespace = 21,   //DB2, Oracle, SQLServer
    /// <summary>
    /// игнорирвать расширенные аттрибуты          
    /// </summary>
    IgnoreAdvancedAttributes = 32,   //Oracle
    /// <summary>
    /// Игнорировать физические аттрибуты
    /// </summary>
    IgnorePhysicalAttributes = 33,   //Oracle

    /// <summary>
    /// Игнорировать хран. аттрибуты
    /// </summary>
    IgnoreStorageAttributes = 34,    // ORACLE
    /// <summary>
    /// Игнорировать статут проверки
    /// </summary>
    IgnoreValidStatus = 35,      // Oracle
    /// <summary>
    /// Игнорировать статистику
    /// </summary>
    IgnoreStatistic = 36,      // Oracle
    /// <summary>
    /// Игнорировать состояние отключения
    /// </summary>
    IgnoreDisabledStatus = 37,   // Oracle

    //MySQL options
    /// <summary>
    /// Игнорировать автоприбавление
    /// </summary>
    IgnoreAutoIncrement = 9,    //IgnoreAutoIncrement
    /// <summary>
    /// Игнорировать значение автоприбавление
    /// </summary>
    IgnoreAutoIncrementValue = 10,   //IgnoreAutoIncrementValue
    /// <summary>
    /// Игнорировать управление таблицей
    /// </summary>
    IgnoreTableEngine = 11,      //IgnoreTableEngine
    /// <summary>
    /// Игнорировать комбинации
    /// </summary>
    IgnoreCollation = 12,      //IgnoreCollation
    /// <summary>
    /// Игнорировать минимум/максимум строк
    /// </summary>
    IgnoreMinMaxRows = 13,     //IgnoreMinMaxRows
    /// <summary>
    /// Игнорировать среднюю длину строк
    /// </summary>
    IgnoreAverageRowLength = 14,   // IgnoreAverageRowLength
    /// <summary>
    /// Игнорировать форматирование строк
    /// </summary>
    IgnoreRowFormat = 15,      // IgnoreRowFormat
    /// <summary>
    /// Игнорировать сжатие ключей
    /// </summary>
    IgnorePackKeys = 16,       //IgnorePackKeys
    /// <summary>
    /// Игнорировать контрольную сумму
    /// </summary>
    IgnoreChecksum = 17,       // IgnoreChecksum
    /// <summary>
    /// Игнорировать задержку зависимого ключа
    /// </summary>
    IgnoreDelayKeyWrite = 18,    //IgnoreDelayKeyWrite

    // Distinct DB2 options

    /// <summary>
    /// Игнорировать перехват данных
    /// </summary>
    IgnoreDataCapture = 23,              //DB2
    /// <summary>
    /// Игнорировать размер блокировки
    /// </summary>
    IgnoreLockSize = 24,                 //DB2
    /// <summary>
    /// Игнорировать регистрацию
    /// </summary>
    IgnoreLogging = 25,                  //DB2
    /// <summary>
    /// Игнорировать оптимизацию данных
    /// </summary>
    IgnoreDataOptimization = 26,           //DB2
    /// <summary>
    /// Игнорировать правила удаления таблиц
    /// </summary>
    IgnoreTableDropRule = 27,            //DB2

    /// <summary>
    /// Игнорировать предупреждение о заголовках
    /// </summary>
    IgnoreDescriptiveHeaders = 19,       //IgnoreDescriptiveHeaders
    /// <summary>
    /// Игнорировать предупреждения
    /// </summary>
    IgnoreWarningMessages = 22,                //DB2

    /// <summary>
    /// Listed for Oracle and Firebird.
    /// </summary>
    IgnoreDependentObjects = 28, //Oracle, Firebird

    /// <summary>
    /// Oracle only. The name indicates a commit after each object.
    /// </summary>
    CommitEachObject = 44,       //Oracle

    /// <summary>
    /// Oracle only. The name indicates routine definitions are parsed.
    /// </summary>
    ParseRoutineDefinition = 45,       //Oracle

    // General options
    /// <summary>
    /// Разделитель операторов
    /// </summary>
    StatementDelimiter = 8,     //StatementDelimiter
    /// <summary>
    /// Генерация скрипта пакетов
    /// </summary>
    GeneratePackagesScript = 29,   //GeneratePackagesScript

    /// <summary>
    /// Не вести протокол при воссоздании таблицы
    /// </summary>
    DontLogTableOnRecreation = 30,

    /// <summary>
    /// Игнорировать целосностность данных в FKeys
    /// </summary>
    IgnoreFKeysDataIntegrity = 20,

    /// <summary>
    /// Вставить SET DEFINE OFF
    /// </summary>
    IncludeSetDefineOff = 38,

    /// <summary>
    /// Вставить запросы клиентских команд SQL*Plus в комментарии
    /// </summary>
    SQLPlusPromptComments = 39,

    /// <summary>
    /// Перекомпилировать после синхронизации
    /// </summary>
    RecompileAfterSynchronization = 40,

    /// <summary>
    /// Включить расширенные аттрибуты
    /// </summary>
    IncludeAdvancedAttributes = 41,

    /// <summary>
    /// Включить физические аттрибуты
    /// </summary>
    IncludePhysicalAttributes = 42,

    /// <summary>
    /// Включить блоки памяти
    /// </summary>
    IncludeStorageAttributes = 43,

    /// <summary>
    /// Включить расположение файлов
    /// </summary>
    IncludeTablespace = 54,
    // Other spellings of the same options, as the MySQL model and the UI name them.
    IgnoreWhitespaces = IgnoreWhiteSpaces, IgnoreColumnPos = IgnoreColumnOrder,
    IgnoreConstraints = IgnoreForeignKeys, WithoutForeignKeys = IgnoreForeignKeys,
    ConstraintsIgnoreNames = IgnoreConstraintNames, IndexesIgnoreNames = IgnoreConstraintNames,
    IgnoreAutoIncrements = IgnoreAutoIncrement, HasAutoIncrement = IgnoreAutoIncrement,
    WithoutHeaders = IgnoreDescriptiveHeaders, SuppressComments = IgnoreDescriptiveHeaders,
    WithoutCompatibilityNotes = IgnoreWarningMessages, NoObjectsDependencies = IgnoreDependentObjects,
    // Table options left as the server has them (not compared, not scripted).
    KeepSrvSettings_AIncrements = IgnoreAutoIncrementValue, KeepSrvSettings_Engine = IgnoreTableEngine,
    KeepSrvSettings_Charsets = IgnoreCollation, KeepSrvSettings_MinMaxRows = IgnoreMinMaxRows,
    KeepSrvSettings_AvgRowLen = IgnoreAverageRowLength, KeepSrvSettings_RowFormat = IgnoreRowFormat,
    KeepSrvSettings_PackKeys = IgnorePackKeys, KeepSrvSettings_Checksum = IgnoreChecksum,
    KeepSrvSettings_DelayKeyWrite = IgnoreDelayKeyWrite, KeepSrvSettings_Comment = IgnoreRemarks,
    piIgnoreMySQLIndexes = IgnoreIndexes, piIgnoreMySQLTriggers = IgnoreTriggers, piIgnoreMySQLForeignKeys = IgnoreForeignKeys,
    piIgnoreMySQLPermissions = IgnorePermissions, piIgnoreMySQLTableConstrNames = IgnoreConstraintNames,
    piIgnoreMySQLTableColumnOrder = IgnoreColumnOrder, piIgnoreMySQLRemarks = IgnoreRemarks,
    piIgnoreMySQLAutoIncrement = IgnoreAutoIncrement, piIgnoreMySQLAutoIncrValue = IgnoreAutoIncrementValue,
    piIgnoreMySQLTableEngine = IgnoreTableEngine, piIgnoreMySQLCollation = IgnoreCollation,
    piIgnoreMySQLTableMinMaxRows = IgnoreMinMaxRows, piIgnoreMySQLAvrRowLength = IgnoreAverageRowLength,
    piIgnoreMySQLRowFormat = IgnoreRowFormat, piIgnoreMySQLPackKeys = IgnorePackKeys, piIgnoreMySQLChecksum = IgnoreChecksum,
    piIgnoreMySQLDelayKeyWrite = IgnoreDelayKeyWrite, piIgnoreMySQLFKeysDataIntgr = IgnoreFKeysDataIntegrity,
    invalidOptionIndex = None,
    // MySQL options no name above holds.
    IgnoreBrackets = 46, IgnoreDefaultValues = 47, IgnoreFullText = 48, PermissionsIgnoreID = 49, SkipPrimariKeys = 50,
    UseForeignKeyChecks = 51, AddPermission = 52, ExcludeDB = 53,
    // Options of the replication engine the settings log also lists.
    csPlOptionIdxColSepar = 100, csPlOptionIdxStTrSepar, csPlOptionExcludeTables, csPlOptionSkipUndefined,
    csPlOptionSkipNotWritable, csPlOptionCreateIfNotExists, csPlOptionBindVariable, csPlOptionMsgrBufferCount,
    csPlOptionEscapeCHAR, csPlOptionSupplementalLogging, csPlOptionJournalOrders, csPlOptionIntegritySuspended,
    csPlOptionTruncateTimestamp, csPlOptionTrigDisable, csPlOptionTypeMapping, csPlOptionSkipBadRecords,
    csPlOptionMaxErrors, csPlOptionContinueOnFinalCommitErrors, csPlOptionInitialCommitSCN,
    csPlOptionIgnoreTargetSecurity, csPlOptionSomeActiveDestinations, csPlOptionDDCapture, csPlOptionDDLCondCapture,
    csPlOptionCapApply, csPlOptionTruncCapable, csPlOptionSPRepCapable, csPlOptionRepWithoutCapture,
    csPlOptionConsistDataCheck, csPlOptionInstantiation, csPlOptionOnlyDML
  }
}
