/*
 * Draws a line chart of recent samples. Each AddValue call supplies one value per series, and
 * samples are kept newest first, capped at 1000. Every paint recomputes the largest value and
 * scales heights so it reaches the top. Each series is drawn right to left, one pixel per sample,
 * starting from the newest.
 */
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Quest.Toad.Exceptions;

namespace Quest.Toad.MySQL.Session
{
  public sealed class TopChartControl : Toad.Controls.BaseUserControl
  {
    /// <summary>
    /// Once the list exceeds this count, the oldest sample is dropped.
    /// </summary>
    private const int MAX_HISTORY = 1000;
    private double maxValue;

    ArrayList historyValues = new ArrayList();

    public TopChartControl()
    {
      this.Paint += new PaintEventHandler( TopChartControl_Paint );
    }

    /// <summary>
    /// Inserting at index 0 keeps the newest sample first. Calling Update after Invalidate repaints
    /// at once rather than on the next message loop pass.
    /// </summary>
    public void AddValue( params double[] val )
    {
      historyValues.Insert( 0, val );
      int count = historyValues.Count;

      if( count > MAX_HISTORY )
      {
        historyValues.RemoveAt( count - 1 );
      }

      this.Invalidate();
      this.Update();
    }

    public void ClearValues()
    {
      historyValues.Clear();
      this.Invalidate();
      this.Update();
    }

    /// <summary>
    /// Recomputed on every paint, so it reflects the last drawn data.
    /// </summary>
    public double MaxValue
    {
      get
      {
        return this.maxValue;
      }
    }

    private void TopChartControl_Paint( object sender, PaintEventArgs e )
    {
      maxValue = 0;
      int arrays = 0;
      int vars;

      foreach( double[] d in historyValues )
      {
        // The first sample sets the series count; any later sample longer than that throws.
        if( arrays < d.Length )
        {
          if( arrays == 0 )
          {
            arrays = d.Length;
          }
          else
          {
            throw new BaseException( "Must always supply same number of arguments for chart" );
          }
        }

        for( vars = 0; vars < d.Length; vars++ )
        {
          if( this.maxValue < d[vars] )
          {
            this.maxValue = d[vars];
          }
        }
      }
      

      // Pixels per unit. For example, height 100 and max 50 give 2, so a value of 25 lands at y
      // 50. A max of 0 or less draws everything on the bottom edge.
      double perc = this.maxValue > 0 ? this.Height / this.maxValue : 0;

      e.Graphics.FillRectangle( Brushes.White, this.ClientRectangle );
      e.Graphics.DrawRectangle( Pens.Black, this.ClientRectangle );

      for( int k = 0; k < arrays; k++ )
      {
        float x = -1, x2;
        float y, y2;

        float cx = this.ClientSize.Width;

        Pen arrayPen;

        // Colours repeat every eight series; series 0 and 8 are both black.
        switch( k % 8 )
        {
          default: arrayPen = Pens.Black; break;
          case 1: arrayPen = Pens.Green; break;
          case 2: arrayPen = Pens.Red; break;
          case 3: arrayPen = Pens.Blue; break;
          case 4: arrayPen = Pens.Yellow; break;
          case 5: arrayPen = Pens.Brown; break;
          case 6: arrayPen = Pens.Pink; break;
          case 7: arrayPen = Pens.Violet; break;
        }

        foreach( double[] d in historyValues )
        {
          x2 = cx - 1;
          y2 = (float)(this.ClientSize.Height - perc * d[k]);

          // The previous point's y starts at -1, so nothing is drawn for the first sample. Each
          // later sample joins the previous point, one pixel further right.
          if( x >= 0 && cx >= 0 )
          {
            e.Graphics.DrawLine( arrayPen, cx, x, x2, y2 );
          }
          cx = x2;
          x = y2;
        }
      }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // helpTopicProvider
      // 
      this.helpTopicProvider.SetHelpFile( this, "" );
      this.helpTopicProvider.SetHelpTopic( this, "" );
      // 
      // TopChartControl
      // 
      this.Name = "TopChartControl";
      this.ResumeLayout( false );
    }

    #endregion
  }
}
