namespace Quest.Toad.Controls {
    internal partial class GlobalToolbarImages {
        
        internal static System.Drawing.Bitmap _0139_Filter {
            get {
                object obj = ResourceManager.GetObject("_0139_Filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0140_RemoveColumn {
            get {
                object obj = ResourceManager.GetObject("_0140_RemoveColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0141_RemoveLayout {
            get {
                object obj = ResourceManager.GetObject("_0141_RemoveLayout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0142_Rename {
            get {
                object obj = ResourceManager.GetObject("_0142_Rename", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0143_SaveLayout {
            get {
                object obj = ResourceManager.GetObject("_0143_SaveLayout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0144_Truncate {
            get {
                object obj = ResourceManager.GetObject("_0144_Truncate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0145_PasteFromClipboardRing {
            get {
                object obj = ResourceManager.GetObject("_0145_PasteFromClipboardRing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0146_AddNamedSqlRecall {
            get {
                object obj = ResourceManager.GetObject("_0146_AddNamedSqlRecall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0147_ViewObjectAtCursor {
            get {
                object obj = ResourceManager.GetObject("_0147_ViewObjectAtCursor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0148_KnowledgeExpert {
            get {
                object obj = ResourceManager.GetObject("_0148_KnowledgeExpert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0149_BackgroundProcesses {
            get {
                object obj = ResourceManager.GetObject("_0149_BackgroundProcesses", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0150_ObjectDetailsToolWin {
            get {
                object obj = ResourceManager.GetObject("_0150_ObjectDetailsToolWin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0151_Session {
            get {
                object obj = ResourceManager.GetObject("_0151_Session", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0152_KillSession {
            get {
                object obj = ResourceManager.GetObject("_0152_KillSession", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0153_ToggleBookmark {
            get {
                object obj = ResourceManager.GetObject("_0153_ToggleBookmark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0154_PreviousBookmark {
            get {
                object obj = ResourceManager.GetObject("_0154_PreviousBookmark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0155_NextBookmark {
            get {
                object obj = ResourceManager.GetObject("_0155_NextBookmark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0156_ClearBookmarks {
            get {
                object obj = ResourceManager.GetObject("_0156_ClearBookmarks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0157_TableColumn {
            get {
                object obj = ResourceManager.GetObject("_0157_TableColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0158_AnalyzeTable {
            get {
                object obj = ResourceManager.GetObject("_0158_AnalyzeTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0159_CheckTable {
            get {
                object obj = ResourceManager.GetObject("_0159_CheckTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0160_OptimizeTable {
            get {
                object obj = ResourceManager.GetObject("_0160_OptimizeTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0161_SystemFolder {
            get {
                object obj = ResourceManager.GetObject("_0161_SystemFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0162_ClosedSystemFolder {
            get {
                object obj = ResourceManager.GetObject("_0162_ClosedSystemFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0163_OpenedSystemFolder {
            get {
                object obj = ResourceManager.GetObject("_0163_OpenedSystemFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0164_ClosedPMFolder {
            get {
                object obj = ResourceManager.GetObject("_0164_ClosedPMFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0165_OpenedPMFolder {
            get {
                object obj = ResourceManager.GetObject("_0165_OpenedPMFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0166_PushPositionIndicator {
            get {
                object obj = ResourceManager.GetObject("_0166_PushPositionIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0167_PopPositionIndicator {
            get {
                object obj = ResourceManager.GetObject("_0167_PopPositionIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0168_PrintPreview {
            get {
                object obj = ResourceManager.GetObject("_0168_PrintPreview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0169_PageSetup {
            get {
                object obj = ResourceManager.GetObject("_0169_PageSetup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0170_FileNotAvailable {
            get {
                object obj = ResourceManager.GetObject("_0170_FileNotAvailable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0171_FolderNotAvailable {
            get {
                object obj = ResourceManager.GetObject("_0171_FolderNotAvailable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0172_Commit {
            get {
                object obj = ResourceManager.GetObject("_0172_Commit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0173_Rollback {
            get {
                object obj = ResourceManager.GetObject("_0173_Rollback", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0174_ObjectSearch {
            get {
                object obj = ResourceManager.GetObject("_0174_ObjectSearch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0175_CompileDependencies {
            get {
                object obj = ResourceManager.GetObject("_0175_CompileDependencies", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0176_CloseAllDocuments {
            get {
                object obj = ResourceManager.GetObject("_0176_CloseAllDocuments", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0177_CompareObjects {
            get {
                object obj = ResourceManager.GetObject("_0177_CompareObjects", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0178_CompareServers {
            get {
                object obj = ResourceManager.GetObject("_0178_CompareServers", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0179_ArchiveViewer {
            get {
                object obj = ResourceManager.GetObject("_0179_ArchiveViewer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0180_SelectAllText {
            get {
                object obj = ResourceManager.GetObject("_0180_SelectAllText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0181_ClearAllText {
            get {
                object obj = ResourceManager.GetObject("_0181_ClearAllText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0182_UpperCaseText {
            get {
                object obj = ResourceManager.GetObject("_0182_UpperCaseText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0183_LowerCaseText {
            get {
                object obj = ResourceManager.GetObject("_0183_LowerCaseText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0184_MixedCaseText {
            get {
                object obj = ResourceManager.GetObject("_0184_MixedCaseText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0185_IndentText {
            get {
                object obj = ResourceManager.GetObject("_0185_IndentText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0186_UndentText {
            get {
                object obj = ResourceManager.GetObject("_0186_UndentText", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0187_SearchKnowledgeXpert {
            get {
                object obj = ResourceManager.GetObject("_0187_SearchKnowledgeXpert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0188_RebuildIndexes {
            get {
                object obj = ResourceManager.GetObject("_0188_RebuildIndexes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0189_TileHorizontally {
            get {
                object obj = ResourceManager.GetObject("_0189_TileHorizontally", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0190_TileVertically {
            get {
                object obj = ResourceManager.GetObject("_0190_TileVertically", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0191_Cascade {
            get {
                object obj = ResourceManager.GetObject("_0191_Cascade", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0192_DB2 {
            get {
                object obj = ResourceManager.GetObject("_0192_DB2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0193_PinStick {
            get {
                object obj = ResourceManager.GetObject("_0193_PinStick", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0194_PinFree {
            get {
                object obj = ResourceManager.GetObject("_0194_PinFree", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0195_Clients {
            get {
                object obj = ResourceManager.GetObject("_0195_Clients", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0196_Hosts {
            get {
                object obj = ResourceManager.GetObject("_0196_Hosts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0197_SqlQuery {
            get {
                object obj = ResourceManager.GetObject("_0197_SqlQuery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0198_SqlStatement {
            get {
                object obj = ResourceManager.GetObject("_0198_SqlStatement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0199_Warning {
            get {
                object obj = ResourceManager.GetObject("_0199_Warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0200_FormatCode {
            get {
                object obj = ResourceManager.GetObject("_0200_FormatCode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0201_OpenFolderOverlay {
            get {
                object obj = ResourceManager.GetObject("_0201_OpenFolderOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0202_CheckFileGroup {
            get {
                object obj = ResourceManager.GetObject("_0202_CheckFileGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0203_CheckFileGroupData {
            get {
                object obj = ResourceManager.GetObject("_0203_CheckFileGroupData", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0204_CheckLogFile {
            get {
                object obj = ResourceManager.GetObject("_0204_CheckLogFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0205_ShrinkLogFile {
            get {
                object obj = ResourceManager.GetObject("_0205_ShrinkLogFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0206_Database {
            get {
                object obj = ResourceManager.GetObject("_0206_Database", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0207_Mail {
            get {
                object obj = ResourceManager.GetObject("_0207_Mail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0208_QuestLogo {
            get {
                object obj = ResourceManager.GetObject("_0208_QuestLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0209_WebNewsgroup {
            get {
                object obj = ResourceManager.GetObject("_0209_WebNewsgroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0210_SqlServerAgent {
            get {
                object obj = ResourceManager.GetObject("_0210_SqlServerAgent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0211_BindToDefault {
            get {
                object obj = ResourceManager.GetObject("_0211_BindToDefault", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0212_BindToRule {
            get {
                object obj = ResourceManager.GetObject("_0212_BindToRule", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0213_CheckIndex {
            get {
                object obj = ResourceManager.GetObject("_0213_CheckIndex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0214_Disable {
            get {
                object obj = ResourceManager.GetObject("_0214_Disable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0215_Enable {
            get {
                object obj = ResourceManager.GetObject("_0215_Enable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0216_UnbindFromDefault {
            get {
                object obj = ResourceManager.GetObject("_0216_UnbindFromDefault", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0217_UnbindFromRule {
            get {
                object obj = ResourceManager.GetObject("_0217_UnbindFromRule", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0218_UpdateIndexStatistics {
            get {
                object obj = ResourceManager.GetObject("_0218_UpdateIndexStatistics", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0219_RestoreDatabase {
            get {
                object obj = ResourceManager.GetObject("_0219_RestoreDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0220_ActiveSession {
            get {
                object obj = ResourceManager.GetObject("_0220_ActiveSession", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0221_ConnectionUnknownOverlay {
            get {
                object obj = ResourceManager.GetObject("_0221_ConnectionUnknownOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0222_HelpButton {
            get {
                object obj = ResourceManager.GetObject("_0222_HelpButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0223_AutoTune {
            get {
                object obj = ResourceManager.GetObject("_0223_AutoTune", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0224_GenerateData {
            get {
                object obj = ResourceManager.GetObject("_0224_GenerateData", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0225_GenerateDDLScript {
            get {
                object obj = ResourceManager.GetObject("_0225_GenerateDDLScript", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0226_SecurityMigration {
            get {
                object obj = ResourceManager.GetObject("_0226_SecurityMigration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0227_BindToColumn {
            get {
                object obj = ResourceManager.GetObject("_0227_BindToColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0228_UnbindFromColumn {
            get {
                object obj = ResourceManager.GetObject("_0228_UnbindFromColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0229_BindToDataType {
            get {
                object obj = ResourceManager.GetObject("_0229_BindToDataType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0230_UnbindFromDataType {
            get {
                object obj = ResourceManager.GetObject("_0230_UnbindFromDataType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0231_StructuredType {
            get {
                object obj = ResourceManager.GetObject("_0231_StructuredType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0232_DistinctType {
            get {
                object obj = ResourceManager.GetObject("_0232_DistinctType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0233_BufferPool {
            get {
                object obj = ResourceManager.GetObject("_0233_BufferPool", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0234_EventMonitoring {
            get {
                object obj = ResourceManager.GetObject("_0234_EventMonitoring", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0235_Spotlight_MDK {
            get {
                object obj = ResourceManager.GetObject("_0235_Spotlight_MDK", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0236_BinaryPackage {
            get {
                object obj = ResourceManager.GetObject("_0236_BinaryPackage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0237_VCSCheckOutFile {
            get {
                object obj = ResourceManager.GetObject("_0237_VCSCheckOutFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0238_VCSCheckInFile {
            get {
                object obj = ResourceManager.GetObject("_0238_VCSCheckInFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0239_VCSUndoCheckOutFile {
            get {
                object obj = ResourceManager.GetObject("_0239_VCSUndoCheckOutFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0240_VCSGetLatestFile {
            get {
                object obj = ResourceManager.GetObject("_0240_VCSGetLatestFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0241_VCSAddFile {
            get {
                object obj = ResourceManager.GetObject("_0241_VCSAddFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0242_VCSSelectProject {
            get {
                object obj = ResourceManager.GetObject("_0242_VCSSelectProject", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0243_ToggleIcons {
            get {
                object obj = ResourceManager.GetObject("_0243_ToggleIcons", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0244_ToggleTimeStamp {
            get {
                object obj = ResourceManager.GetObject("_0244_ToggleTimeStamp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0245_TimeStampDescending {
            get {
                object obj = ResourceManager.GetObject("_0245_TimeStampDescending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0246_TimeStampAscending {
            get {
                object obj = ResourceManager.GetObject("_0246_TimeStampAscending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0247_MonospacedFonts {
            get {
                object obj = ResourceManager.GetObject("_0247_MonospacedFonts", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0248_DebugSetParams {
            get {
                object obj = ResourceManager.GetObject("_0248_DebugSetParams", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0249_DebugRun {
            get {
                object obj = ResourceManager.GetObject("_0249_DebugRun", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0250_DebugHalt {
            get {
                object obj = ResourceManager.GetObject("_0250_DebugHalt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0251_DebugStepOver {
            get {
                object obj = ResourceManager.GetObject("_0251_DebugStepOver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0252_DebugStepInto {
            get {
                object obj = ResourceManager.GetObject("_0252_DebugStepInto", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0253_DebugStepOut {
            get {
                object obj = ResourceManager.GetObject("_0253_DebugStepOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0254_DebugRunToCursor {
            get {
                object obj = ResourceManager.GetObject("_0254_DebugRunToCursor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0255_DebugBlueDot {
            get {
                object obj = ResourceManager.GetObject("_0255_DebugBlueDot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0256_DebugAddWatch {
            get {
                object obj = ResourceManager.GetObject("_0256_DebugAddWatch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0257_DebugBreakpoint {
            get {
                object obj = ResourceManager.GetObject("_0257_DebugBreakpoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0258_DebugBreakpointDisabled {
            get {
                object obj = ResourceManager.GetObject("_0258_DebugBreakpointDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0259_Breakpoints {
            get {
                object obj = ResourceManager.GetObject("_0259_Breakpoints", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0260_Watches {
            get {
                object obj = ResourceManager.GetObject("_0260_Watches", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0261_CallStack {
            get {
                object obj = ResourceManager.GetObject("_0261_CallStack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0262_DebugAddBreakpoint {
            get {
                object obj = ResourceManager.GetObject("_0262_DebugAddBreakpoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0263_CodeRegion {
            get {
                object obj = ResourceManager.GetObject("_0263_CodeRegion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0264_QueryBuilder {
            get {
                object obj = ResourceManager.GetObject("_0264_QueryBuilder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0265_LocalWatches {
            get {
                object obj = ResourceManager.GetObject("_0265_LocalWatches", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0266_GlobalWatches {
            get {
                object obj = ResourceManager.GetObject("_0266_GlobalWatches", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0267_ModelAutoArrange {
            get {
                object obj = ResourceManager.GetObject("_0267_ModelAutoArrange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0268_UserCredentials {
            get {
                object obj = ResourceManager.GetObject("_0268_UserCredentials", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0269_SaveSession {
            get {
                object obj = ResourceManager.GetObject("_0269_SaveSession", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0270_NewSession {
            get {
                object obj = ResourceManager.GetObject("_0270_NewSession", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0271_DropSession {
            get {
                object obj = ResourceManager.GetObject("_0271_DropSession", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0272_DatabaseProperties {
            get {
                object obj = ResourceManager.GetObject("_0272_DatabaseProperties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0273_VCSSetWorkingFolder {
            get {
                object obj = ResourceManager.GetObject("_0273_VCSSetWorkingFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0274_VCSLogon {
            get {
                object obj = ResourceManager.GetObject("_0274_VCSLogon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0275_CalculatedFields {
            get {
                object obj = ResourceManager.GetObject("_0275_CalculatedFields", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0276_ReportGenerator {
            get {
                object obj = ResourceManager.GetObject("_0276_ReportGenerator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0277_MaterializedViews {
            get {
                object obj = ResourceManager.GetObject("_0277_MaterializedViews", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap _0278_OpenInEditor {
            get {
                object obj = ResourceManager.GetObject("_0278_OpenInEditor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
