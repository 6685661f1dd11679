// Stand-in for Actipro: namespaces the callers name in using directives but take nothing from.
namespace ActiproSoftware.Docking
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Docking.ApplicationPages
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.ProductRegistration
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Products
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Products.Docking
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Products.Docking.Extended
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Products.Docking.Rendering
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Products.SyntaxEditor
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Shared
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Shared.Drawing
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Shared.Resources
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.SyntaxEditor.Addons.DotNet.Dynamic.Implementation
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.SyntaxEditor.Addons.Standard
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.SyntaxEditor.Cookbook
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.SyntaxEditor.Highlighting
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Text.Utility
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.UI.WinForms.Tabs
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.UIStudio.Actions
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.UIStudio.Bar
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.UIStudio.Bars
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.UIStudio.Docking
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Windows
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Windows.Extensions
{
    internal class NamespaceHolder
    {
    }
}
namespace ActiproSoftware.Collections
{
    internal class NamespaceHolder
    {
    }
}
