/*
 * A nested helper adjusts the layout of the Main form's controls when the theme, DPI, list
 * contents or format-combo position change. Init stores the original widths and locations of the
 * header label, the first list column and the format combo. Other methods size those controls as
 * offsets from the stored values rather than from their current sizes, so repeated calls do not
 * pile up. Init must run first, because every method reads the form field.
 */
namespace FreeVideoToApp {
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;

//----------------------------------------------------------------------------
 public sealed partial class Main : AlnoZa.AppFx.DvsMain
 {
  private class LayoutAdjuster : LayoutAdjusterBase
  {
   private Main form;
   /// <summary>
   /// Zero until the first AdjustFormatCombo call, which records the combo's X here; later calls
   /// move the combo back to it.
   /// </summary>
   public  int XBeforeLanguageChange;
   private bool m_CurrentThemeIsLight;

   public override void Init(Form form)
   {
    base.Init(form);
    this.form = form as Main;
    this.initialDimensions[this.form.label2.Name] = this.form.label2.Width;
    this.initialDimensions[this.form.fileListView.Columns[0].ToString()] = this.form.fileListView.Columns[0].Width;
    this.initialLocations[this.form.label2.Name] = this.form.label2.Location;
    this.initialDimensions[this.form.doubleCombo.Name] = this.form.doubleCombo.Width;
   }
   public void AdjustHeaderForTheme(bool bLightThemeToBeApplied)
   {
    if (bLightThemeToBeApplied)
    {
     // The light theme shifts the label 5 px right and narrows it by 5, so its right edge stays
     // put. The dark theme raises it 4 px and widens it by 4.
     this.form.label2.Location = new Point(this.initialLocations[this.form.label2.Name].X + 5, this.initialLocations[this.form.label2.Name].Y);
     this.form.label2.Width = this.initialDimensions[this.form.label2.Name] - 5;
    }
    else
    {
     this.form.label2.Location = new Point(this.initialLocations[this.form.label2.Name].X, this.initialLocations[this.form.label2.Name].Y - 4);
     this.form.label2.Width = this.initialDimensions[this.form.label2.Name] + 4;
    }
   }
   protected override void AdjustOnThemeChange(bool bLightThemeToBeApplied)
   {
    // The background is only re-clipped when the requested theme matches the one recorded last
    // time. The field starts false, so a first light call only records the theme, and a second
    // light call applies the clip.
    if (bLightThemeToBeApplied == m_CurrentThemeIsLight)
    {
     if (bLightThemeToBeApplied)
     {
      this.form.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.form.BackgroundImage, this.form.fileListView.Location.X, this.form.fileListView.Location.Y, this.form.fileListView.Width, this.form.fileListView.Height));
     }
     else
     {
      this.form.fileListView.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)this.form.BackgroundImage, this.form.fileListView.Location.X - 2, this.form.fileListView.Location.Y, this.form.fileListView.Width, this.form.fileListView.Height));
      if (this.form.BackgroundImage == null)
       this.form.fileListView.Refresh();
     }
    }
    this.m_CurrentThemeIsLight = bLightThemeToBeApplied;
   }
   public override void AdjustOnDpiChange()
   {
    // 96 is 100% scaling, so at 120 or 144 dpi the combo gets a fixed height of 34.
    if (this.form.dpiX > 96F)
    {
     this.form.doubleCombo.PreciseHeight = 34;
    }
   }
   public override void Adjust(bool bLightThemeToBeApplied, bool visualStylesEnabled)
   {
    if (visualStylesEnabled)
    {
     this.form.doubleCombo.OnSystemThemeChanged(this.form.visualStylesEnabled);
     this.AdjustOnThemeChange(bLightThemeToBeApplied);
    }
    this.AdjustHeaderForTheme(bLightThemeToBeApplied);
    this.AdjustOnDpiChange();
   }//------------------------------------------------------------------------
   public void AdjustListView()
   {
    // Estimates the total row height, e.g. 20 px × 10 items = 200 > 180 px view. That means a
    // scrollbar, so the column shrinks by 22 and the background is not drawn.
    if (this.form.fileListView.Items.Count > 0 && this.form.fileListView.Items[0].Bounds.Height * this.form.fileListView.Items.Count > this.form.fileListView.Height)
    {
     form.fileListView.DrawBackgroundImage = false;
     form.fileListView.Columns[0].Width = this.initialDimensions[this.form.fileListView.Columns[0].ToString()] - 22;
    }
    else
    {
     form.fileListView.DrawBackgroundImage = true;
     form.fileListView.Columns[0].Width = this.initialDimensions[this.form.fileListView.Columns[0].ToString()];
    }
   }
   public void AdjustFormatCombo(bool hideProfile)
   {
    if (this.XBeforeLanguageChange == 0)
     this.XBeforeLanguageChange = this.form.doubleCombo.Location.X;
    // If a language change moved the combo 10 px right, offset is -10. The width then grows by 10,
    // so the right edge stays where it was.
    int offset = this.XBeforeLanguageChange - this.form.doubleCombo.Location.X;
    this.form.doubleCombo.Location = new Point(this.XBeforeLanguageChange, this.form.doubleCombo.Location.Y);
    this.form.doubleCombo.Size = new Size(this.form.doubleCombo.Size.Width - offset, this.form.doubleCombo.Size.Height);
    if (this.initialDimensions[this.form.doubleCombo.Name] == 0)
     this.initialDimensions[this.form.doubleCombo.Name] = this.form.doubleCombo.Width;
    if (hideProfile)
    {
     this.form.label3.Visible = false;
     this.form.comboBox.Visible = false;
     // The combo extends left to the hidden profile box's X, and its width grows by the gap.
     this.form.doubleCombo.Width = this.initialDimensions[this.form.doubleCombo.Name] + (this.form.doubleCombo.Location.X - this.form.comboBox.Location.X);
     this.form.doubleCombo.Location = new Point(this.form.comboBox.Location.X, this.form.doubleCombo.Location.Y);
    }
   }
  }
 }
}
