namespace Quest.Toad.Controls {
    internal partial class GlobalToolbarImages {

        internal static global::System.Drawing.Bitmap _0697_DatabaseRollForward {
            get {
                object obj = ResourceManager.GetObject("_0697_DatabaseRollForward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0698_HistogramTemplate {
            get {
                object obj = ResourceManager.GetObject("_0698_HistogramTemplate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0699_ServiceClass {
            get {
                object obj = ResourceManager.GetObject("_0699_ServiceClass", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0700_TablespaceRollForward {
            get {
                object obj = ResourceManager.GetObject("_0700_TablespaceRollForward", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0701_Thresholds {
            get {
                object obj = ResourceManager.GetObject("_0701_Thresholds", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0702_WorkActionSet {
            get {
                object obj = ResourceManager.GetObject("_0702_WorkActionSet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0703_WorkClassSet {
            get {
                object obj = ResourceManager.GetObject("_0703_WorkClassSet", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0704_WLMWorkload {
            get {
                object obj = ResourceManager.GetObject("_0704_WLMWorkload", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0705_zOSRecoverCommandUtility {
            get {
                object obj = ResourceManager.GetObject("_0705_zOSRecoverCommandUtility", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0706_Cursor_Type {
            get {
                object obj = ResourceManager.GetObject("_0706_Cursor_Type", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0707_Row_Type {
            get {
                object obj = ResourceManager.GetObject("_0707_Row_Type", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0708_BanModifier {
            get {
                object obj = ResourceManager.GetObject("_0708_BanModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0709_OkModifierUpper {
            get {
                object obj = ResourceManager.GetObject("_0709_OkModifierUpper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0710_UnlockModifier {
            get {
                object obj = ResourceManager.GetObject("_0710_UnlockModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0711_IndexTableModifierRight {
            get {
                object obj = ResourceManager.GetObject("_0711_IndexTableModifierRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0712_IndexModifierLeft {
            get {
                object obj = ResourceManager.GetObject("_0712_IndexModifierLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0713_CoordinateSystemModifierRightBottom {
            get {
                object obj = ResourceManager.GetObject("_0713_CoordinateSystemModifierRightBottom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0714_TerrestrialGlobeModifierRightBottom {
            get {
                object obj = ResourceManager.GetObject("_0714_TerrestrialGlobeModifierRightBottom", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0715_Endpoint {
            get {
                object obj = ResourceManager.GetObject("_0715_Endpoint", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0716_LinkedServer {
            get {
                object obj = ResourceManager.GetObject("_0716_LinkedServer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0717_IQ {
            get {
                object obj = ResourceManager.GetObject("_0717_IQ", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0718_EncryptedModifier {
            get {
                object obj = ResourceManager.GetObject("_0718_EncryptedModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0719_Capacity {
            get {
                object obj = ResourceManager.GetObject("_0719_Capacity", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0720_Defragment {
            get {
                object obj = ResourceManager.GetObject("_0720_Defragment", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0721_AbstractPlan {
            get {
                object obj = ResourceManager.GetObject("_0721_AbstractPlan", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0722_Cassandra {
            get {
                object obj = ResourceManager.GetObject("_0722_Cassandra", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0723_CassandraModifier {
            get {
                object obj = ResourceManager.GetObject("_0723_CassandraModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0724_content {
            get {
                object obj = ResourceManager.GetObject("_0724_content", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0725_detail {
            get {
                object obj = ResourceManager.GetObject("_0725_detail", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0726_RefreshBlue {
            get {
                object obj = ResourceManager.GetObject("_0726_RefreshBlue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0727_small {
            get {
                object obj = ResourceManager.GetObject("_0727_small", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0728_BinaryDataText {
            get {
                object obj = ResourceManager.GetObject("_0728_BinaryDataText", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0729_Date {
            get {
                object obj = ResourceManager.GetObject("_0729_Date", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0730_DimensionText {
            get {
                object obj = ResourceManager.GetObject("_0730_DimensionText", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0731_MeasureNumber {
            get {
                object obj = ResourceManager.GetObject("_0731_MeasureNumber", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0732_StringGeneral {
            get {
                object obj = ResourceManager.GetObject("_0732_StringGeneral", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0733_Array_Type {
            get {
                object obj = ResourceManager.GetObject("_0733_Array_Type", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0734_AssociativeArray_Type {
            get {
                object obj = ResourceManager.GetObject("_0734_AssociativeArray_Type", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0735_PerformanceAnalysis {
            get {
                object obj = ResourceManager.GetObject("_0735_PerformanceAnalysis", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0736_SecurityLabelComponent {
            get {
                object obj = ResourceManager.GetObject("_0736_SecurityLabelComponent", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0737_SecurityPolicy {
            get {
                object obj = ResourceManager.GetObject("_0737_SecurityPolicy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0738_SecurityLabel {
            get {
                object obj = ResourceManager.GetObject("_0738_SecurityLabel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0739_TrustedContext {
            get {
                object obj = ResourceManager.GetObject("_0739_TrustedContext", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0740_AuditPolicy {
            get {
                object obj = ResourceManager.GetObject("_0740_AuditPolicy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0741_SybaseDB {
            get {
                object obj = ResourceManager.GetObject("_0741_SybaseDB", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0742_AutomationScript {
            get {
                object obj = ResourceManager.GetObject("_0742_AutomationScript", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0743_DatabaseERDiagram {
            get {
                object obj = ResourceManager.GetObject("_0743_DatabaseERDiagram", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0744_DatabaseExplorerSchemaBrowser {
            get {
                object obj = ResourceManager.GetObject("_0744_DatabaseExplorerSchemaBrowser", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0745_SQLQueryBuilder {
            get {
                object obj = ResourceManager.GetObject("_0745_SQLQueryBuilder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0746_UILayoutConfiguration {
            get {
                object obj = ResourceManager.GetObject("_0746_UILayoutConfiguration", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0747_WebInternetBrowser {
            get {
                object obj = ResourceManager.GetObject("_0747_WebInternetBrowser", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0748_AutoCommitOff {
            get {
                object obj = ResourceManager.GetObject("_0748_AutoCommitOff", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0749_AutoCommitOn {
            get {
                object obj = ResourceManager.GetObject("_0749_AutoCommitOn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0750_Transform {
            get {
                object obj = ResourceManager.GetObject("_0750_Transform", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0751_Variables {
            get {
                object obj = ResourceManager.GetObject("_0751_Variables", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0752_IndexExtension {
            get {
                object obj = ResourceManager.GetObject("_0752_IndexExtension", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _0753_OneClickExcelColumnChart {
            get {
                object obj = ResourceManager.GetObject("_0753_OneClickExcelColumnChart", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0754_Mask {
            get {
                object obj = ResourceManager.GetObject("_0754_Mask", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0755_PlSqlPackage {
            get {
                object obj = ResourceManager.GetObject("_0755_PlSqlPackage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _0756_RowPermission {
            get {
                object obj = ResourceManager.GetObject("_0756_RowPermission", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0757_DataCleansing {
            get {
                object obj = ResourceManager.GetObject("_0757_DataCleansing", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0758_LocalStorage {
            get {
                object obj = ResourceManager.GetObject("_0758_LocalStorage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0759_DataVisualization {
            get {
                object obj = ResourceManager.GetObject("_0759_DataVisualization", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0760_SnapshotModifier {
            get {
                object obj = ResourceManager.GetObject("_0760_SnapshotModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0761_OpenReportTemplate {
            get {
                object obj = ResourceManager.GetObject("_0761_OpenReportTemplate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0762_SaveReportTemplate {
            get {
                object obj = ResourceManager.GetObject("_0762_SaveReportTemplate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0763_SqlDetailed {
            get {
                object obj = ResourceManager.GetObject("_0763_SqlDetailed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0764_HiveOverlay {
            get {
                object obj = ResourceManager.GetObject("_0764_HiveOverlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0765_MongoDBOverlay {
            get {
                object obj = ResourceManager.GetObject("_0765_MongoDBOverlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0766_SchemaBoundedFunction {
            get {
                object obj = ResourceManager.GetObject("_0766_SchemaBoundedFunction", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0767_SchemaBoundedView {
            get {
                object obj = ResourceManager.GetObject("_0767_SchemaBoundedView", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0768_NotesMain {
            get {
                object obj = ResourceManager.GetObject("_0768_NotesMain", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0769_Identity {
            get {
                object obj = ResourceManager.GetObject("_0769_Identity", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0770_UsageList {
            get {
                object obj = ResourceManager.GetObject("_0770_UsageList", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0771_Table_Column {
            get {
                object obj = ResourceManager.GetObject("_0771_Table_Column", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0772_Table_Row {
            get {
                object obj = ResourceManager.GetObject("_0772_Table_Row", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0773_Table_RowColumn {
            get {
                object obj = ResourceManager.GetObject("_0773_Table_RowColumn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0774_IndexColumnarModifierRight {
            get {
                object obj = ResourceManager.GetObject("_0774_IndexColumnarModifierRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0775_UserDefinedServerRole {
            get {
                object obj = ResourceManager.GetObject("_0775_UserDefinedServerRole", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0776_VCSNewModifier {
            get {
                object obj = ResourceManager.GetObject("_0776_VCSNewModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0777_VCSModifiedModifier {
            get {
                object obj = ResourceManager.GetObject("_0777_VCSModifiedModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0778_VCSMergeModifier {
            get {
                object obj = ResourceManager.GetObject("_0778_VCSMergeModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0779_VCSUnknownModifier {
            get {
                object obj = ResourceManager.GetObject("_0779_VCSUnknownModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0780_VCSDeletedModifier {
            get {
                object obj = ResourceManager.GetObject("_0780_VCSDeletedModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0781_ContainedDatabase {
            get {
                object obj = ResourceManager.GetObject("_0781_ContainedDatabase", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0782_FileTable {
            get {
                object obj = ResourceManager.GetObject("_0782_FileTable", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0783_DifferentModifier {
            get {
                object obj = ResourceManager.GetObject("_0783_DifferentModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0784_TargetOnlyModifier {
            get {
                object obj = ResourceManager.GetObject("_0784_TargetOnlyModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0785_SourceOnlyModifier {
            get {
                object obj = ResourceManager.GetObject("_0785_SourceOnlyModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0786_EngineGroup {
            get {
                object obj = ResourceManager.GetObject("_0786_EngineGroup", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0787_ExecutionClass {
            get {
                object obj = ResourceManager.GetObject("_0787_ExecutionClass", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0788_Teradata {
            get {
                object obj = ResourceManager.GetObject("_0788_Teradata", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0789_Macro {
            get {
                object obj = ResourceManager.GetObject("_0789_Macro", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0790_NavigatorOptions {
            get {
                object obj = ResourceManager.GetObject("_0790_NavigatorOptions", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0791_Search {
            get {
                object obj = ResourceManager.GetObject("_0791_Search", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0792_Clear {
            get {
                object obj = ResourceManager.GetObject("_0792_Clear", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0793_TeradataOverlay {
            get {
                object obj = ResourceManager.GetObject("_0793_TeradataOverlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0794_EditorSimple {
            get {
                object obj = ResourceManager.GetObject("_0794_EditorSimple", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0795_NullModifier {
            get {
                object obj = ResourceManager.GetObject("_0795_NullModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0796_ParameterInput {
            get {
                object obj = ResourceManager.GetObject("_0796_ParameterInput", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0797_ParameterOutput {
            get {
                object obj = ResourceManager.GetObject("_0797_ParameterOutput", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0798_LocalStorageOverlay {
            get {
                object obj = ResourceManager.GetObject("_0798_LocalStorageOverlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap _0799_BIConnection {
            get {
                object obj = ResourceManager.GetObject("_0799_BIConnection", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0800_BIConnectionOverlay {
            get {
                object obj = ResourceManager.GetObject("_0800_BIConnectionOverlay", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0801_DatabaseHealthCheck {
            get {
                object obj = ResourceManager.GetObject("_0801_DatabaseHealthCheck", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0802_VirtualViewIcon {
            get {
                object obj = ResourceManager.GetObject("_0802_VirtualViewIcon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0803_ExpandTipIdeaBulb {
            get {
                object obj = ResourceManager.GetObject("_0803_ExpandTipIdeaBulb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0804_CollapseTipIdeaBulb {
            get {
                object obj = ResourceManager.GetObject("_0804_CollapseTipIdeaBulb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0805_ServiceBrokerConfiguration {
            get {
                object obj = ResourceManager.GetObject("_0805_ServiceBrokerConfiguration", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0806_TeamServer {
            get {
                object obj = ResourceManager.GetObject("_0806_TeamServer", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0807_TeamServerModifier {
            get {
                object obj = ResourceManager.GetObject("_0807_TeamServerModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0808_TeamServerView {
            get {
                object obj = ResourceManager.GetObject("_0808_TeamServerView", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0809_TeamServerSnapshot {
            get {
                object obj = ResourceManager.GetObject("_0809_TeamServerSnapshot", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0810_Table {
            get {
                object obj = ResourceManager.GetObject("_0810_Table", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0811_LocalStorageTable {
            get {
                object obj = ResourceManager.GetObject("_0811_LocalStorageTable", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0812_LocalStorageView {
            get {
                object obj = ResourceManager.GetObject("_0812_LocalStorageView", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0813_LocalStorageSnapshot {
            get {
                object obj = ResourceManager.GetObject("_0813_LocalStorageSnapshot", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0814_DefaultKeyModifier {
            get {
                object obj = ResourceManager.GetObject("_0814_DefaultKeyModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0815_DefaultKeyModifier2 {
            get {
                object obj = ResourceManager.GetObject("_0815_DefaultKeyModifier2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0816_EditDefaultKey {
            get {
                object obj = ResourceManager.GetObject("_0816_EditDefaultKey", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0817_EditPrivateKey {
            get {
                object obj = ResourceManager.GetObject("_0817_EditPrivateKey", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0818_EditSnapshot {
            get {
                object obj = ResourceManager.GetObject("_0818_EditSnapshot", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0819_EditUserPermission {
            get {
                object obj = ResourceManager.GetObject("_0819_EditUserPermission", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0820_InacessibleModifier {
            get {
                object obj = ResourceManager.GetObject("_0820_InacessibleModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0821_Lock {
            get {
                object obj = ResourceManager.GetObject("_0821_Lock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0822_TSLockedModifier {
            get {
                object obj = ResourceManager.GetObject("_0822_TSLockedModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0823_PrivateKeyModifier {
            get {
                object obj = ResourceManager.GetObject("_0823_PrivateKeyModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0824_UnLock {
            get {
                object obj = ResourceManager.GetObject("_0824_UnLock", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0825_DatabaseEmergencyModifier {
            get {
                object obj = ResourceManager.GetObject("_0825_DatabaseEmergencyModifier", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0826_ProjectLucy {
            get {
                object obj = ResourceManager.GetObject("_0826_ProjectLucy", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0827_PerfomanceMonitor {
            get {
                object obj = ResourceManager.GetObject("_0827_PerfomanceMonitor", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0828_Winner {
            get {
                object obj = ResourceManager.GetObject("_0828_Winner", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0829_Clustrix {
            get {
                object obj = ResourceManager.GetObject("_0829_Clustrix", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0830_ToadDataModeler {
            get {
                object obj = ResourceManager.GetObject("_0830_ToadDataModeler", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0831_ServiceBroker {
            get {
                object obj = ResourceManager.GetObject("_0831_ServiceBroker", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0832_Contract {
            get {
                object obj = ResourceManager.GetObject("_0832_Contract", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0833_Conversation {
            get {
                object obj = ResourceManager.GetObject("_0833_Conversation", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0834_MessageType {
            get {
                object obj = ResourceManager.GetObject("_0834_MessageType", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap _0835_Queue {
            get {
                object obj = ResourceManager.GetObject("_0835_Queue", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
