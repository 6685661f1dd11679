#pragma warning disable 1591

namespace Quest.Toad.Controls {
    
    
    internal partial class GlobalToolbarImages {
        
        /// <summary>
        /// Backing field for the lazily built manager, shared by every getter in the class. It
        /// stays null until the ResourceManager property is first read, so no manager exists until
        /// some bitmap, or the manager itself, is requested.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture handed to every GetObject call below. It is null unless Culture is assigned, and
        /// with null the ResourceManager resolves each key against the thread's current UI culture
        /// and then falls back toward the neutral resources.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Builds the manager on first access and returns the same instance afterwards, so all
        /// getters share one ResourceManager and its per-culture resource set cache instead of each
        /// creating their own.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals tests the field for null directly, without going through any
                // equality operator. Once the field has been assigned, later calls skip
                // construction and go straight to the return.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded .resources data,
                    // and the assembly passed must be the one that contains it. If either is
                    // wrong, lookups throw MissingManifestResourceException instead of returning
                    // null.
                    resourceMan = new global::System.Resources.ResourceManager("Quest.Toad.Controls.GlobalToolbarImages", typeof(GlobalToolbarImages).Assembly);
                }
                // Returns the cached manager. Callers can also use it directly to read a key that
                // has no property here, as long as they pass Culture themselves to stay consistent
                // with the getters.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Culture override shared by all getters. The backing field is static, so an assignment
        /// affects every later bitmap lookup from any thread, not only the thread that made it.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            // The value is stored without validation, and assigning null restores the default of
            // following the current UI culture.
            set { resourceCulture = value; }
        }
        
        /// <summary>
        /// Every getter in the class follows this pattern: a lookup with a literal key identical to
        /// the property name, then a cast. A key absent from all cultures yields null, and the cast
        /// passes null through. A stored value that is not a Bitmap makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal static System.Drawing.Bitmap _0558_GridSelectColumn {
            get {
                // Trace of a first call: resourceMan is null, so the ResourceManager property
                // constructs it. GetObject then searches for this key under resourceCulture. With
                // that field still null, the current UI culture's resources are tried first and
                // the neutral resources last.
                object obj = ResourceManager.GetObject("_0558_GridSelectColumn", resourceCulture);
                // This is a direct cast, so a wrongly typed entry throws here instead of reaching
                // the caller as a null image.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is a string literal, so renaming the property does not rename the lookup. The
        /// literal must keep matching the entry name in the resource file, or the getter silently
        /// returns null.
        /// </summary>
        internal static System.Drawing.Bitmap _0559_LogActivity {
            get {
                object obj = ResourceManager.GetObject("_0559_LogActivity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The workbook, worksheet and named-range getters sit together but share no state beyond
        /// the manager and the culture. Each resolves on its own, so a missing entry for one does
        /// not affect the others.
        /// </summary>
        internal static System.Drawing.Bitmap _0560_ExcelWorkbook {
            get {
                object obj = ResourceManager.GetObject("_0560_ExcelWorkbook", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0561_ExcelWorksheet {
            get {
                object obj = ResourceManager.GetObject("_0561_ExcelWorksheet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0562_ExcelNamedRange {
            get {
                object obj = ResourceManager.GetObject("_0562_ExcelNamedRange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// No getter stores its result in a field. Every read repeats the full lookup, so a caller
        /// that draws the same image often can hold on to the returned reference itself.
        /// </summary>
        internal static System.Drawing.Bitmap _0563_UserDefinedDataTypes {
            get {
                object obj = ResourceManager.GetObject("_0563_UserDefinedDataTypes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The where-clause and having-clause getters form a pair that differs only by key. Adding
        /// a similar image means adding both a resource entry and a getter whose literal matches
        /// that entry exactly.
        /// </summary>
        internal static System.Drawing.Bitmap _0564_GlobalWhereClause {
            get {
                object obj = ResourceManager.GetObject("_0564_GlobalWhereClause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0565_GlobalHavingClause {
            get {
                object obj = ResourceManager.GetObject("_0565_GlobalHavingClause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Legend images are typed as Bitmap like all the rest. The cast succeeds only if the
        /// resource entry was stored as a bitmap, so an entry stored under another image type would
        /// throw here.
        /// </summary>
        internal static System.Drawing.Bitmap _0566_InsertLegend {
            get {
                object obj = ResourceManager.GetObject("_0566_InsertLegend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Any getter can throw MissingManifestResourceException when no resource set can be found
        /// for the requested culture or the neutral one. That differs from a key missing inside an
        /// existing set, which only yields null.
        /// </summary>
        internal static System.Drawing.Bitmap _0567_ModificationLegend {
            get {
                object obj = ResourceManager.GetObject("_0567_ModificationLegend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0568_CharacterLegend {
            get {
                object obj = ResourceManager.GetObject("_0568_CharacterLegend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The used-by and uses dependency images are separate valid keys. Swapping the two
        /// literals would swap the pictures without any error.
        /// </summary>
        internal static System.Drawing.Bitmap _0569_UsedByDependency {
            get {
                object obj = ResourceManager.GetObject("_0569_UsedByDependency", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0570_UsesDependency {
            get {
                object obj = ResourceManager.GetObject("_0570_UsesDependency", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Getters take no parameters, so an image cannot be fetched in a culture other than the
        /// shared one without calling ResourceManager.GetObject directly with an explicit culture.
        /// </summary>
        internal static System.Drawing.Bitmap _0571_RunFromCursor {
            get {
                object obj = ResourceManager.GetObject("_0571_RunFromCursor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0572_ShowSelected {
            get {
                object obj = ResourceManager.GetObject("_0572_ShowSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Properties are internal, so only code in this assembly, or code granted internal access
        /// to it, can read these images.
        /// </summary>
        internal static System.Drawing.Bitmap _0573_SendToProjectManager {
            get {
                object obj = ResourceManager.GetObject("_0573_SendToProjectManager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The empty and specified small filter images are independent entries. Code that toggles
        /// between them performs a full lookup on each read, because this class keeps no image of
        /// its own.
        /// </summary>
        internal static System.Drawing.Bitmap _0574_FilterEmptySmall {
            get {
                object obj = ResourceManager.GetObject("_0574_FilterEmptySmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0575_FilterSpecifiedSmall {
            get {
                object obj = ResourceManager.GetObject("_0575_FilterSpecifiedSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is the first of twelve progress-step getters. Here the key number and the step
        /// number both advance by one, so step n uses prefix 0575 plus n. For example, step 7 gives
        /// 0582, which is the key _0582_ProgressStep07.
        /// </summary>
        internal static System.Drawing.Bitmap _0576_ProgressStep01 {
            get {
                object obj = ResourceManager.GetObject("_0576_ProgressStep01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0577_ProgressStep02 {
            get {
                object obj = ResourceManager.GetObject("_0577_ProgressStep02", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The class offers no indexed access to the progress steps. Code that cycles through them
        /// must name each property or build the key string itself and pass it to
        /// ResourceManager.GetObject with Culture.
        /// </summary>
        internal static System.Drawing.Bitmap _0578_ProgressStep03 {
            get {
                object obj = ResourceManager.GetObject("_0578_ProgressStep03", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0579_ProgressStep04 {
            get {
                object obj = ResourceManager.GetObject("_0579_ProgressStep04", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0580_ProgressStep05 {
            get {
                object obj = ResourceManager.GetObject("_0580_ProgressStep05", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0581_ProgressStep06 {
            get {
                object obj = ResourceManager.GetObject("_0581_ProgressStep06", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0582_ProgressStep07 {
            get {
                object obj = ResourceManager.GetObject("_0582_ProgressStep07", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0583_ProgressStep08 {
            get {
                object obj = ResourceManager.GetObject("_0583_ProgressStep08", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0584_ProgressStep09 {
            get {
                object obj = ResourceManager.GetObject("_0584_ProgressStep09", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Step numbers in the keys are padded to two digits, so steps 10 to 12 keep the same width
        /// as 01 to 09. A key built from step 7 without padding would read _0582_ProgressStep7 and
        /// get null.
        /// </summary>
        internal static System.Drawing.Bitmap _0585_ProgressStep10 {
            get {
                object obj = ResourceManager.GetObject("_0585_ProgressStep10", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0586_ProgressStep11 {
            get {
                object obj = ResourceManager.GetObject("_0586_ProgressStep11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is the last progress step. No thirteenth key exists, so code that advances past
        /// step 12 has to wrap back to step 01 itself.
        /// </summary>
        internal static System.Drawing.Bitmap _0587_ProgressStep12 {
            get {
                object obj = ResourceManager.GetObject("_0587_ProgressStep12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The base template image is followed further down by separate drop, alter, create-like
        /// and create template entries. Each variant is its own key, so each one needs its own
        /// resource entry and getter.
        /// </summary>
        internal static System.Drawing.Bitmap _0588_DatasetTemplate {
            get {
                object obj = ResourceManager.GetObject("_0588_DatasetTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0589_SQLAnalysis {
            get {
                object obj = ResourceManager.GetObject("_0589_SQLAnalysis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like every getter, this one neither checks the stored image's size nor converts it. The
        /// caller receives whatever dimensions the resource entry holds.
        /// </summary>
        internal static System.Drawing.Bitmap _0590_RemoteScript {
            get {
                object obj = ResourceManager.GetObject("_0590_RemoteScript", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0591_BrowseFolder {
            get {
                object obj = ResourceManager.GetObject("_0591_BrowseFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The plain folder browse image and this one are adjacent but unrelated lookups. Neither
        /// getter falls back to the other when its own entry is missing.
        /// </summary>
        internal static System.Drawing.Bitmap _0592_BrowseFtpFolder {
            get {
                object obj = ResourceManager.GetObject("_0592_BrowseFtpFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0593_DropDatasetTemplate {
            get {
                object obj = ResourceManager.GetObject("_0593_DropDatasetTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0594_AlterDatasetTemplate {
            get {
                object obj = ResourceManager.GetObject("_0594_AlterDatasetTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0595_CreateLikeDatasetTemplate {
            get {
                object obj = ResourceManager.GetObject("_0595_CreateLikeDatasetTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0596_CreateDatasetTemplate {
            get {
                object obj = ResourceManager.GetObject("_0596_CreateDatasetTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The enable and disable mail images are a pair that differs only in key. Each returns
        /// null on its own if its entry is absent.
        /// </summary>
        internal static System.Drawing.Bitmap _0597_EnableSQLMail {
            get {
                object obj = ResourceManager.GetObject("_0597_EnableSQLMail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0598_DisableSQLMail {
            get {
                object obj = ResourceManager.GetObject("_0598_DisableSQLMail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0599_BenchmarkFactory {
            get {
                object obj = ResourceManager.GetObject("_0599_BenchmarkFactory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Overlay images are returned as plain Bitmaps. Drawing one over a base icon is left to
        /// the caller, since the getter only fetches and casts.
        /// </summary>
        internal static System.Drawing.Bitmap _0600_RestartOverlay {
            get {
                object obj = ResourceManager.GetObject("_0600_RestartOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0601_SpaceUsage {
            get {
                object obj = ResourceManager.GetObject("_0601_SpaceUsage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0602_ChangeToQCTree {
            get {
                object obj = ResourceManager.GetObject("_0602_ChangeToQCTree", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0603_ImportAbsentConnections {
            get {
                object obj = ResourceManager.GetObject("_0603_ImportAbsentConnections", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0604_ImportDB2InstanceCatalog {
            get {
                object obj = ResourceManager.GetObject("_0604_ImportDB2InstanceCatalog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The class holds no cross-reference between images. Related entries, such as the rebuild
        /// and shrink operations nearby, are simply separate keys.
        /// </summary>
        internal static System.Drawing.Bitmap _0605_RebuildIndex {
            get {
                object obj = ResourceManager.GetObject("_0605_RebuildIndex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0606_EditorOverlay {
            get {
                object obj = ResourceManager.GetObject("_0606_EditorOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0607_EnableDebugging {
            get {
                object obj = ResourceManager.GetObject("_0607_EnableDebugging", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0608_HeteroQuery {
            get {
                object obj = ResourceManager.GetObject("_0608_HeteroQuery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0609_ShrinkDatabase {
            get {
                object obj = ResourceManager.GetObject("_0609_ShrinkDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This starts seven set-operator images: Union, UnionAll, UnionDistinct, Intersect,
        /// IntersectAll, Minus and MinusAll. A change-operator image follows them. Together these
        /// eight keys run without a gap from 0610 to 0617.
        /// </summary>
        internal static System.Drawing.Bitmap _0610_Union {
            get {
                object obj = ResourceManager.GetObject("_0610_Union", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0611_UnionAll {
            get {
                object obj = ResourceManager.GetObject("_0611_UnionAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0612_UnionDistinct {
            get {
                object obj = ResourceManager.GetObject("_0612_UnionDistinct", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0613_Intersect {
            get {
                object obj = ResourceManager.GetObject("_0613_Intersect", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0614_IntersectAll {
            get {
                object obj = ResourceManager.GetObject("_0614_IntersectAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The Minus and MinusAll images sit next to the Intersect pair and follow the same plain
        /// and All naming. Their keys are 0615 and 0616.
        /// </summary>
        internal static System.Drawing.Bitmap _0615_Minus {
            get {
                object obj = ResourceManager.GetObject("_0615_Minus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0616_MinusAll {
            get {
                object obj = ResourceManager.GetObject("_0616_MinusAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0617_ChangeSetOperator {
            get {
                object obj = ResourceManager.GetObject("_0617_ChangeSetOperator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The stop, display and start database images are three independent keys with consecutive
        /// numbers, 0618 to 0620. No getter depends on another.
        /// </summary>
        internal static System.Drawing.Bitmap _0618_StopDatabase {
            get {
                object obj = ResourceManager.GetObject("_0618_StopDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0619_DisplayDatabase {
            get {
                object obj = ResourceManager.GetObject("_0619_DisplayDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0620_StartDatabase {
            get {
                object obj = ResourceManager.GetObject("_0620_StartDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0621_Server {
            get {
                object obj = ResourceManager.GetObject("_0621_Server", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This modifier image is fetched exactly like a full icon. The class treats all entries
        /// alike, and only the key decides which bitmap comes back.
        /// </summary>
        internal static System.Drawing.Bitmap _0622_PartitionModifier {
            get {
                object obj = ResourceManager.GetObject("_0622_PartitionModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0623_Nickname {
            get {
                object obj = ResourceManager.GetObject("_0623_Nickname", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The function, type and user mapping images occupy keys 0624 to 0626. Each is read on
        /// demand with the shared culture.
        /// </summary>
        internal static System.Drawing.Bitmap _0624_FunctionMapping {
            get {
                object obj = ResourceManager.GetObject("_0624_FunctionMapping", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0625_TypeMapping {
            get {
                object obj = ResourceManager.GetObject("_0625_TypeMapping", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0626_UserMapping {
            get {
                object obj = ResourceManager.GetObject("_0626_UserMapping", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The new-folder image is one of several folder images; delete and rename folder appear
        /// later at keys 0646 and 0647. Their separation in the key sequence has no effect on
        /// lookup.
        /// </summary>
        internal static System.Drawing.Bitmap _0627_NewFolder {
            get {
                object obj = ResourceManager.GetObject("_0627_NewFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0628_Device {
            get {
                object obj = ResourceManager.GetObject("_0628_Device", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The device and network-device images are distinct entries. A culture-specific resource
        /// file could override one without the other, because fallback is resolved per key.
        /// </summary>
        internal static System.Drawing.Bitmap _0629_NetworkDevice {
            get {
                object obj = ResourceManager.GetObject("_0629_NetworkDevice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0630_Favorites {
            get {
                object obj = ResourceManager.GetObject("_0630_Favorites", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0631_File {
            get {
                object obj = ResourceManager.GetObject("_0631_File", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each key is resolved against the shared culture first, then along the fallback chain. An
        /// entry present only in the neutral resources is still found when a specific culture is
        /// set.
        /// </summary>
        internal static System.Drawing.Bitmap _0632_Chopper {
            get {
                object obj = ResourceManager.GetObject("_0632_Chopper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0633_Broom {
            get {
                object obj = ResourceManager.GetObject("_0633_Broom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0634_Partition {
            get {
                object obj = ResourceManager.GetObject("_0634_Partition", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The disable and enable overlay getters mirror each other. Like the other overlays, they
        /// return the stored image as is, with no compositing here.
        /// </summary>
        internal static System.Drawing.Bitmap _0635_DisableOverlay {
            get {
                object obj = ResourceManager.GetObject("_0635_DisableOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0636_EnableOverlay {
            get {
                object obj = ResourceManager.GetObject("_0636_EnableOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0637_ShrinkFile {
            get {
                object obj = ResourceManager.GetObject("_0637_ShrinkFile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Each property is static and has only a getter, so callers cannot replace an image at run
        /// time. Changing it requires changing the resource entry.
        /// </summary>
        internal static System.Drawing.Bitmap _0638_EstimatedExplainPlan {
            get {
                object obj = ResourceManager.GetObject("_0638_EstimatedExplainPlan", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0639_SQLServerAgentNode {
            get {
                object obj = ResourceManager.GetObject("_0639_SQLServerAgentNode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0640_SQLServerAgentStart {
            get {
                object obj = ResourceManager.GetObject("_0640_SQLServerAgentStart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0641_SQLServerAgentStop {
            get {
                object obj = ResourceManager.GetObject("_0641_SQLServerAgentStop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Four statistic images occupy keys 0642 through 0645: standard deviation, variance,
        /// geometric mean and count.
        /// </summary>
        internal static System.Drawing.Bitmap _0642_StandardDeviation {
            get {
                object obj = ResourceManager.GetObject("_0642_StandardDeviation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0643_Variance {
            get {
                object obj = ResourceManager.GetObject("_0643_Variance", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0644_GeometricMean {
            get {
                object obj = ResourceManager.GetObject("_0644_GeometricMean", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0645_NumericalCount {
            get {
                object obj = ResourceManager.GetObject("_0645_NumericalCount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The delete and rename folder images, followed by the new and delete favorite images, are
        /// four consecutive keys from 0646 to 0649.
        /// </summary>
        internal static System.Drawing.Bitmap _0646_DeleteFolder {
            get {
                object obj = ResourceManager.GetObject("_0646_DeleteFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0647_RenameFolder {
            get {
                object obj = ResourceManager.GetObject("_0647_RenameFolder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0648_NewFavorite {
            get {
                object obj = ResourceManager.GetObject("_0648_NewFavorite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0649_DeleteFavorite {
            get {
                object obj = ResourceManager.GetObject("_0649_DeleteFavorite", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The name of this key carries a state; other state-bearing entries include the
        /// operator-disable and login-disabled images further on. None of these states is tracked
        /// by the class, which only maps names to bitmaps.
        /// </summary>
        internal static System.Drawing.Bitmap _0650_AlertDisabled {
            get {
                object obj = ResourceManager.GetObject("_0650_AlertDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0651_PartitionSlidingWindow {
            get {
                object obj = ResourceManager.GetObject("_0651_PartitionSlidingWindow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0652_OperatorDisable {
            get {
                object obj = ResourceManager.GetObject("_0652_OperatorDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The trace and default trace images are separate entries. A caller choosing between them
        /// picks the property, because no getter takes an argument.
        /// </summary>
        internal static System.Drawing.Bitmap _0653_Trace {
            get {
                object obj = ResourceManager.GetObject("_0653_Trace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0654_DefaultTrace {
            get {
                object obj = ResourceManager.GetObject("_0654_DefaultTrace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0655_PartitionScheme {
            get {
                object obj = ResourceManager.GetObject("_0655_PartitionScheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The tabbed view and full screen images are adjacent keys, 0656 and 0657, and are looked
        /// up independently.
        /// </summary>
        internal static System.Drawing.Bitmap _0656_TabbedView {
            get {
                object obj = ResourceManager.GetObject("_0656_TabbedView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0657_FullScreen {
            get {
                object obj = ResourceManager.GetObject("_0657_FullScreen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0658_Cloud {
            get {
                object obj = ResourceManager.GetObject("_0658_Cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0659_AmazonWebServices {
            get {
                object obj = ResourceManager.GetObject("_0659_AmazonWebServices", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0660_AmazonSimpleDBModifier {
            get {
                object obj = ResourceManager.GetObject("_0660_AmazonSimpleDBModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0661_HBaseModifier {
            get {
                object obj = ResourceManager.GetObject("_0661_HBaseModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This modifier entry and the other modifier-named entries nearby resolve like any other
        /// key. The getter cannot tell an overlay-style image from a full icon.
        /// </summary>
        internal static System.Drawing.Bitmap _0662_CloudModifier {
            get {
                object obj = ResourceManager.GetObject("_0662_CloudModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0663_LoginDisabled {
            get {
                object obj = ResourceManager.GetObject("_0663_LoginDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The pause and restart action images form a pair at keys 0664 and 0665. A missing entry
        /// for one does not stop the other from loading.
        /// </summary>
        internal static System.Drawing.Bitmap _0664_PauseAction {
            get {
                object obj = ResourceManager.GetObject("_0664_PauseAction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0665_RestartAction {
            get {
                object obj = ResourceManager.GetObject("_0665_RestartAction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0666_Azure {
            get {
                object obj = ResourceManager.GetObject("_0666_Azure", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0667_AzureModifier {
            get {
                object obj = ResourceManager.GetObject("_0667_AzureModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0668_HBase {
            get {
                object obj = ResourceManager.GetObject("_0668_HBase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The open and save images for the project manager are a matched pair at keys 0669 and
        /// 0670.
        /// </summary>
        internal static System.Drawing.Bitmap _0669_ProjectManagerOpen {
            get {
                object obj = ResourceManager.GetObject("_0669_ProjectManagerOpen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0670_ProjectManagerSave {
            get {
                object obj = ResourceManager.GetObject("_0670_ProjectManagerSave", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0671_PartitionFunction {
            get {
                object obj = ResourceManager.GetObject("_0671_PartitionFunction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This overlay is returned at whatever size it was stored. Any scaling to match a base
        /// icon is left to the caller.
        /// </summary>
        internal static System.Drawing.Bitmap _0672_UACOverlay {
            get {
                object obj = ResourceManager.GetObject("_0672_UACOverlay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0673_ResourcePool {
            get {
                object obj = ResourceManager.GetObject("_0673_ResourcePool", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0674_InactiveSQLModifier {
            get {
                object obj = ResourceManager.GetObject("_0674_InactiveSQLModifier", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0675_Workload {
            get {
                object obj = ResourceManager.GetObject("_0675_Workload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0676_Twitter {
            get {
                object obj = ResourceManager.GetObject("_0676_Twitter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The camera and no-camera images are separate keys, 0677 and 0678. Showing one or the
        /// other is up to the caller, since this class holds no toggle state.
        /// </summary>
        internal static System.Drawing.Bitmap _0677_Camera {
            get {
                object obj = ResourceManager.GetObject("_0677_Camera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0678_NoCamera {
            get {
                object obj = ResourceManager.GetObject("_0678_NoCamera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The resize grip image is fetched by key like the rest. Nothing here ties it to any
        /// particular control.
        /// </summary>
        internal static System.Drawing.Bitmap _0679_ResizeGrip {
            get {
                object obj = ResourceManager.GetObject("_0679_ResizeGrip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0680_MergeSecondary {
            get {
                object obj = ResourceManager.GetObject("_0680_MergeSecondary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Three step-back debugging images, for stepping over, into and out, occupy keys 0681 to
        /// 0683.
        /// </summary>
        internal static System.Drawing.Bitmap _0681_DebugStepOverBack {
            get {
                object obj = ResourceManager.GetObject("_0681_DebugStepOverBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0682_DebugStepIntoBack {
            get {
                object obj = ResourceManager.GetObject("_0682_DebugStepIntoBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0683_DebugStepOutBack {
            get {
                object obj = ResourceManager.GetObject("_0683_DebugStepOutBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0684_ConnMgrConnection {
            get {
                object obj = ResourceManager.GetObject("_0684_ConnMgrConnection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0685_Yammer {
            get {
                object obj = ResourceManager.GetObject("_0685_Yammer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0686_Firewall {
            get {
                object obj = ResourceManager.GetObject("_0686_Firewall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The schema compare image is followed by source and target snapshot images. Data compare
        /// and the source and target database images follow those. Each source and target pair
        /// differs only by key.
        /// </summary>
        internal static System.Drawing.Bitmap _0687_SchemaCompare {
            get {
                object obj = ResourceManager.GetObject("_0687_SchemaCompare", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0688_SourceSnapshot {
            get {
                object obj = ResourceManager.GetObject("_0688_SourceSnapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0689_TargetSnapshot {
            get {
                object obj = ResourceManager.GetObject("_0689_TargetSnapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0690_DataCompare {
            get {
                object obj = ResourceManager.GetObject("_0690_DataCompare", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0691_SourceDatabase {
            get {
                object obj = ResourceManager.GetObject("_0691_SourceDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0692_TargetDatabase {
            get {
                object obj = ResourceManager.GetObject("_0692_TargetDatabase", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The tablespace backup and restore images are not adjacent keys. Backup is 0693 and
        /// restore is 0695, with the invisible image at 0694 between them.
        /// </summary>
        internal static System.Drawing.Bitmap _0693_TablespaceBackup {
            get {
                object obj = ResourceManager.GetObject("_0693_TablespaceBackup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This image is returned like any other entry. What it shows depends only on the stored
        /// bitmap, which the getter never inspects.
        /// </summary>
        internal static System.Drawing.Bitmap _0694_InvisibleImage {
            get {
                object obj = ResourceManager.GetObject("_0694_InvisibleImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap _0695_TablespaceRestore {
            get {
                object obj = ResourceManager.GetObject("_0695_TablespaceRestore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is the final getter, and the class declares nothing after it. Adding an image means
        /// adding an entry to the resource file and a matching getter whose literal key is
        /// identical to that entry's name.
        /// </summary>
        internal static System.Drawing.Bitmap _0696_Compression {
            get {
                object obj = ResourceManager.GetObject("_0696_Compression", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

#pragma warning restore 1591
