/*
 * Registers a custom DevExpress image combo box repository item so the editor framework can build
 * TrlComboBoxEditWithImages editors under the name in CustomEditName. The static constructor calls
 * RegisterCustomEdit when the type is first used. That call adds an EditorClassInfo tying the
 * name, the editor type, this repository item type, and the stock image combo box view info and
 * painter together.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;


namespace Quest.Toad.Doe.Components
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemCustomImageComboBox : RepositoryItemImageComboBox
    {
        public const string CustomEditName = "RepositoryItemCustomImageComboBox";

        static RepositoryItemCustomImageComboBox()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemCustomImageComboBox()
        {
        }

        public override ImageComboBoxItemCollection Items
        {
            get { return base.Items; }
        }   

        /// <summary>
        /// Returns the same name that RegisterCustomEdit registers, so the framework's lookup by
        /// editor name finds this registration.
        /// </summary>
        public override string EditorTypeName
        {
            get { return CustomEditName; }
        }

        public static void RegisterCustomEdit()
        {
            EditorClassInfo info = new EditorClassInfo(
                CustomEditName,
                typeof(TrlComboBoxEditWithImages),
                typeof(RepositoryItemCustomImageComboBox),
                typeof(DevExpress.XtraEditors.ViewInfo.ImageComboBoxEditViewInfo),
                new ImageComboBoxEditPainter(),
                true,
                null);
            EditorRegistrationInfo.Default.Editors.Add(info);
        }
    }
}
