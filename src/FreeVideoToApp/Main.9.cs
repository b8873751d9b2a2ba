namespace FreeVideoToApp {
using System.Drawing;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;

//----------------------------------------------------------------------------
 public sealed partial class Main : DVDVideoSoft.AppFx.DvsMain
 {
  private class LayoutAdjuster : LayoutAdjusterBase
  {
   private Main form;
   public  int XBeforeLanguageChange;
   private bool m_CurrentThemeIsLight;

   public override void Init(Form form)
   {
    base.Init(form);
    this.form = form as Main;
    this.initialDimensions[this.form.labelHeader.Name] = this.form.labelHeader.Width;
    this.initialDimensions[this.form.listView1.Columns[0].ToString()] = this.form.listView1.Columns[0].Width;
    this.initialLocations[this.form.labelHeader.Name] = this.form.labelHeader.Location;
    this.initialDimensions[this.form.doubleComboFormat.Name] = this.form.doubleComboFormat.Width;
   }
   public void AdjustHeaderForTheme(bool bLightThemeToBeApplied)
   {
    if (bLightThemeToBeApplied)
    {
     // Both branches start from the values saved in Init, so repeated calls do not add up. In
     // light mode, moving right by 5 and narrowing by 5 keeps the right edge fixed.
     this.form.labelHeader.Location = new Point(this.initialLocations[this.form.labelHeader.Name].X + 5, this.initialLocations[this.form.labelHeader.Name].Y);
     this.form.labelHeader.Width = this.initialDimensions[this.form.labelHeader.Name] - 5;
    }
    else
    {
     this.form.labelHeader.Location = new Point(this.initialLocations[this.form.labelHeader.Name].X, this.initialLocations[this.form.labelHeader.Name].Y - 4);
     this.form.labelHeader.Width = this.initialDimensions[this.form.labelHeader.Name] + 4;
    }
   }
   protected override void AdjustOnThemeChange(bool bLightThemeToBeApplied)
   {
    // The clip is redrawn only when the requested theme equals the one recorded by the previous
    // call. The first call only records the theme.
    if (bLightThemeToBeApplied == m_CurrentThemeIsLight)
    {
     if (bLightThemeToBeApplied)
     {
      this.form.listView1.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.form.BackgroundImage, this.form.listView1.Location.X, this.form.listView1.Location.Y, this.form.listView1.Width, this.form.listView1.Height));
     }
     else
     {
      // The dark theme takes the clip from 2 pixels left of the list's position.
      this.form.listView1.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.form.BackgroundImage, this.form.listView1.Location.X - 2, this.form.listView1.Location.Y, this.form.listView1.Width, this.form.listView1.Height));
      if (this.form.BackgroundImage == null)
       this.form.listView1.Refresh();
     }
    }
    this.m_CurrentThemeIsLight = bLightThemeToBeApplied;
   }
   public override void AdjustOnDpiChange()
   {
    if (this.form.dpiX > 96F)
    {
     // Above 96 DPI, the panel ends 1 px below the bottom of the profile combo.
     this.form.panelSettings.Height = this.form.comboBoxProfile.Top + this.form.comboBoxProfile.Height - this.form.panelSettings.Top + 1;
     this.form.doubleComboFormat.PreciseHeight = 34;
    }
   }
   public override void Adjust(bool bLightThemeToBeApplied, bool visualStylesEnabled)
   {
    if (visualStylesEnabled)
    {
     this.form.doubleComboFormat.OnSystemThemeChanged(this.form.visualStylesEnabled);
     this.AdjustOnThemeChange(bLightThemeToBeApplied);
    }
    this.AdjustHeaderForTheme(bLightThemeToBeApplied);
    this.AdjustOnDpiChange();
   }//------------------------------------------------------------------------
   public void AdjustListView()
   {
    // If the rows are taller in total than the list, the first column is narrowed by 22 and the
    // background is turned off. For example, 10 rows of 20 px give 200 px, which is more than a
    // 180 px list.
    if (this.form.listView1.Items.Count > 0 && this.form.listView1.Items[0].Bounds.Height * this.form.listView1.Items.Count > this.form.listView1.Height)
    {
     form.listView1.DrawBackgroundImage = false;
     form.listView1.Columns[0].Width = this.initialDimensions[this.form.listView1.Columns[0].ToString()] - 22;
    }
    else
    {
     form.listView1.DrawBackgroundImage = true;
     form.listView1.Columns[0].Width = this.initialDimensions[this.form.listView1.Columns[0].ToString()];
    }
   }
   public void AdjustFormatCombo(bool hideProfile)
   {
    // A zero X counts as not yet recorded, so the first call stores the current position.
    if (this.XBeforeLanguageChange == 0)
     this.XBeforeLanguageChange = this.form.doubleComboFormat.Location.X;
    // If the recorded X is 300 and the combo now sits at 280, the offset is 20. The combo moves
    // back to 300 and loses 20 px of width, so its right edge stays where it was.
    int offset = this.XBeforeLanguageChange - this.form.doubleComboFormat.Location.X;
    this.form.doubleComboFormat.Location = new Point(this.XBeforeLanguageChange, this.form.doubleComboFormat.Location.Y);
    this.form.doubleComboFormat.Size = new Size(this.form.doubleComboFormat.Size.Width - offset, this.form.doubleComboFormat.Size.Height);
    if (this.initialDimensions[this.form.doubleComboFormat.Name] == 0)
     this.initialDimensions[this.form.doubleComboFormat.Name] = this.form.doubleComboFormat.Width;
    if (hideProfile)
    {
     this.form.labelProfile.Visible = false;
     this.form.comboBoxProfile.Visible = false;
     // The combo grows leftward over the hidden profile controls. The width is the saved width
     // plus the gap to the profile combo's X.
     this.form.doubleComboFormat.Width = this.initialDimensions[this.form.doubleComboFormat.Name] + (this.form.doubleComboFormat.Location.X - this.form.comboBoxProfile.Location.X);
     this.form.doubleComboFormat.Location = new Point(this.form.comboBoxProfile.Location.X, this.form.doubleComboFormat.Location.Y);
    }
   }
  }
 }
}
