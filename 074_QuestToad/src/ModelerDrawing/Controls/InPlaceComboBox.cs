/*
 * Provides a combo box used as an in-place editor: it refills its items in one batch and hands
 * ending or cancelling of the edit back to the owning editor when focus leaves or certain key
 * messages arrive.
 */
using System;

using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.Controls
{
  public sealed class InPlaceComboBox: ComboBox
  {
    private InPlaceEditor m_owner;

    public InPlaceComboBox(InPlaceEditor owner)
    {
      m_owner = owner;
    }

    public void SetItems(string[] items)
    {
      this.BeginUpdate();
      this.Items.Clear();

      foreach (string item in items)
      {
        this.Items.Add(item);
      }

      this.EndUpdate(); 
    }

    protected override void OnLeave(EventArgs e)
    {
      // While the owner is in show mode, losing focus leaves the edit open.
      if (!m_owner.IsShowMode)
        m_owner.EndEdit();

      base.OnLeave(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      if (!m_owner.IsShowMode)
        m_owner.EndEdit();

      base.OnLostFocus(e);
    }
    public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
    {
      // For message 256, key code 13 ends the edit and 27 cancels it; returning true marks the
      // message as handled.
      if (m.Msg == 256)
      {

        switch (m.WParam.ToInt32())
        {
          case 13:
            m_owner.EndEdit();
            return true;
          case 27:
            m_owner.CancelEdit();
            return true;
        }
      }

      return base.ProcessKeyPreview(ref m);
    }
  }
}
