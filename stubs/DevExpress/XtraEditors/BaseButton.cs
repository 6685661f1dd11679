// Stand-in for DevExpress: the base of the push buttons; a style controller gives them its appearance.
namespace DevExpress.XtraEditors
{
    public class BaseButton : BaseStyleControl
    {
        IStyleController styleController;

        public IStyleController StyleController
        {
            get => styleController;
            set { styleController = value; if (value != null) Appearance.Assign(value.Appearance); }
        }
    }
}
