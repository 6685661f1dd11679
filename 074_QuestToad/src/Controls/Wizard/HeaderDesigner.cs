/*
 * Design-time support for a wizard header container: the designer grid is never drawn, and the
 * BackgroundImage and DrawGrid entries are removed from the property list after the base designer
 * has filled it.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Quest.Toad.Controls.Wizard {
  internal sealed class HeaderDesigner : ParentControlDesigner {

    protected override bool DrawGrid {
      get {
        return false;
      }
    }

    protected override void PreFilterProperties(IDictionary properties) {
      base.PreFilterProperties(properties);
      if (properties.Contains("BackgroundImage"))
        properties.Remove("BackgroundImage");
      if (properties.Contains("DrawGrid"))
        properties.Remove("DrawGrid");
    }
  }
}
