using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.AVConverter;
using AlnoZa.PresetEditor;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Components created with this.components are disposed with the form; SuspendLayout defers
        /// layout until all resources are applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Main));
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.openFileDialog = new OpenFileDialog();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.copyParametersMenuItem = new ToolStripMenuItem();
            this.separator3 = new ToolStripSeparator();
            this.menuItem1 = new ToolStripMenuItem();
            this.openOutputFolderMenuItem = new ToolStripMenuItem();
            this.menuItem2 = new ToolStripMenuItem();
            this.separator1 = new ToolStripSeparator();
            this.renameMenuItem = new ToolStripMenuItem();
            this.separator2 = new ToolStripSeparator();
            this.removeAllMenuItem = new ToolStripMenuItem();
            this.outputFolderMenuItem = new ToolStripMenuItem();
            this.separator4 = new ToolStripSeparator();
            this.menuItem3 = new ToolStripMenuItem();
            this.separator5 = new ToolStripSeparator();
            this.removeMenuItem = new ToolStripMenuItem();
            this.menuItem4 = new ToolStripMenuItem();
            this.menuItem5 = new ToolStripMenuItem();
            this.separator6 = new ToolStripSeparator();
            this.dvdVideoConverterMenuItem = new ToolStripMenuItem();
            this.restartMenuItem = new ToolStripMenuItem();
            this.saveFileDialog = new SaveFileDialog();
            this.openFileDialog2 = new OpenFileDialog();
            this.timer1 = new Timer(this.components);
            this.toolTip = new ToolTip(this.components);
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            this.button5 = new Button();
            this.timer2 = new Timer(this.components);
            this.label2 = new Label();
            this.doubleCombo = new DoubleCombo();
            this.comboBox = new ComboBox();
            this.label1 = new Label();
            this.label3 = new Label();
            this.button6 = new Button();
            this.fileListView = new SkinListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.openOutputFolderButton = new Button();
            this.copyParametersButton = new Button();
            this.button7 = new Button();
            this.textBox = new TextBox();
            this.renameButton = new Button();
            this.button8 = new Button();
            this.label4 = new Label();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.RestoreDirectory = true;
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                this.copyParametersMenuItem,
                this.separator3,
                this.menuItem1,
                this.openOutputFolderMenuItem,
                this.menuItem2,
                this.separator1,
                this.renameMenuItem,
                this.separator2,
                this.removeAllMenuItem,
                this.outputFolderMenuItem,
                this.separator4,
                this.menuItem3,
                this.separator5,
                this.removeMenuItem,
                this.menuItem4,
                this.menuItem5,
                this.separator6,
                this.dvdVideoConverterMenuItem,
                this.restartMenuItem
            });
            this.contextMenuStrip.Name = "contextMenuStrip";
            componentResourceManager.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new CancelEventHandler(this.OnContextMenuOpening);
            this.copyParametersMenuItem.Name = "copy_parameters";
            componentResourceManager.ApplyResources(this.copyParametersMenuItem, "copy_parameters");
            this.copyParametersMenuItem.Click += new EventHandler(this.OnEmptyClick);
            this.separator3.Name = "sep3";
            componentResourceManager.ApplyResources(this.separator3, "sep3");
            this.menuItem1.Name = "menuItem1";
            componentResourceManager.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new EventHandler(this.OnPlayClick);
            this.openOutputFolderMenuItem.Name = "open_output_folder";
            componentResourceManager.ApplyResources(this.openOutputFolderMenuItem, "open_output_folder");
            this.openOutputFolderMenuItem.Click += new EventHandler(this.btnOpenFolder_Click);
            this.menuItem2.Name = "menuItem2";
            componentResourceManager.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Click += new EventHandler(this.OnEmptyClick);
            this.separator1.Name = "sep1";
            componentResourceManager.ApplyResources(this.separator1, "sep1");
            this.renameMenuItem.Name = "rename";
            componentResourceManager.ApplyResources(this.renameMenuItem, "rename");
            this.renameMenuItem.Click += new EventHandler(this.OnSaveWithExtensionClick);
            this.separator2.Name = "sep2";
            componentResourceManager.ApplyResources(this.separator2, "sep2");
            this.removeAllMenuItem.Name = "remove_all";
            componentResourceManager.ApplyResources(this.removeAllMenuItem, "remove_all");
            this.removeAllMenuItem.Click += new EventHandler(this.OnBtnClear);
            this.outputFolderMenuItem.Name = "output_folder";
            componentResourceManager.ApplyResources(this.outputFolderMenuItem, "output_folder");
            this.outputFolderMenuItem.Click += new EventHandler(this.dlgPath_Click);
            this.separator4.Name = "sep4";
            componentResourceManager.ApplyResources(this.separator4, "sep4");
            this.menuItem3.Name = "menuItem3";
            componentResourceManager.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Click += new EventHandler(this.OnRefreshItemsClick);
            this.separator5.Name = "sep5";
            componentResourceManager.ApplyResources(this.separator5, "sep5");
            this.removeMenuItem.Name = "remove";
            componentResourceManager.ApplyResources(this.removeMenuItem, "remove");
            this.removeMenuItem.Click += new EventHandler(this.OnBtnRemove);
            this.menuItem4.Name = "menuItem4";
            componentResourceManager.ApplyResources(this.menuItem4, "menuItem4");
            this.menuItem4.Click += new EventHandler(this.OnBtnSaveClick);
            this.menuItem5.Name = "menuItem5";
            componentResourceManager.ApplyResources(this.menuItem5, "menuItem5");
            this.menuItem5.Click += new EventHandler(this.OnLoadFormatsClick);
            this.separator6.Name = "sep6";
            componentResourceManager.ApplyResources(this.separator6, "sep6");
            this.dvdVideoConverterMenuItem.Name = "dvd_video_converter";
            componentResourceManager.ApplyResources(this.dvdVideoConverterMenuItem, "dvd_video_converter");
            this.dvdVideoConverterMenuItem.Click += new EventHandler(this.OnDvdVideoConverterClick);
            this.restartMenuItem.Name = "restart";
            componentResourceManager.ApplyResources(this.restartMenuItem, "restart");
            this.restartMenuItem.Click += new EventHandler(this.OnRestartClick);
            this.saveFileDialog.DefaultExt = "mp3";
            componentResourceManager.ApplyResources(this.saveFileDialog, "saveFileDialog");
            componentResourceManager.ApplyResources(this.openFileDialog2, "openFileDialog2");
            this.timer1.Tick += new EventHandler(this.OnTimerTick);
            componentResourceManager.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.toolTip.SetToolTip(this.button1, componentResourceManager.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.OnOptionsClick);
            componentResourceManager.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.toolTip.SetToolTip(this.button2, componentResourceManager.GetString("button2.ToolTip"));
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.buttonEditPreset_Click);
            componentResourceManager.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.toolTip.SetToolTip(this.button3, componentResourceManager.GetString("button3.ToolTip"));
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.OnSelectedItemsDialogClick);
            componentResourceManager.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.toolTip.SetToolTip(this.button4, componentResourceManager.GetString("button4.ToolTip"));
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.buttonUp_Click);
            componentResourceManager.ApplyResources(this.button5, "button5");
            this.button5.Name = "button5";
            this.toolTip.SetToolTip(this.button5, componentResourceManager.GetString("button5.ToolTip"));
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.buttonDown_Click);
            this.timer2.Tick += new EventHandler(this.OnFileTimerProgressTick);
            this.label2.BackColor = Color.Transparent;
            componentResourceManager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.doubleCombo.DrawMode = DrawMode.OwnerDrawVariable;
            this.doubleCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.doubleCombo.DynamicItemHeight = true;
            componentResourceManager.ApplyResources(this.doubleCombo, "doubleCombo");
            this.doubleCombo.FormattingEnabled = true;
            this.doubleCombo.Line1Font = new Font("Tahoma", 8.1f);
            this.doubleCombo.Line2Font = new Font("Tahoma", 7.9f);
            this.doubleCombo.MaximumSize = new Size(560, 0);
            this.doubleCombo.Name = "doubleCombo";
            this.doubleCombo.PreciseHeight = 30;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            componentResourceManager.ApplyResources(this.comboBox, "comboBox");
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Name = "comboBox";
            this.comboBox.Tag = "";
            this.comboBox.SelectedIndexChanged += new EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            componentResourceManager.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = SystemColors.GrayText;
            this.label1.Name = nameof (label1);
            this.label3.BackColor = Color.Transparent;
            componentResourceManager.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            componentResourceManager.ApplyResources(this.button6, "button6");
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new EventHandler(this.OnBtnAdd);
            this.fileListView.AllowDrop = true;
            this.fileListView.Columns.AddRange(new ColumnHeader[]
            {
                this.columnHeader1,
                this.columnHeader2
            });
            this.fileListView.ContextMenuStrip = this.contextMenuStrip;
            this.fileListView.DrawBackgroundImage = true;
            this.fileListView.FullRowSelect = true;
            this.fileListView.HeaderStyle = ColumnHeaderStyle.None;
            this.fileListView.HideSelection = false;
            componentResourceManager.ApplyResources(this.fileListView, "fileListView");
            this.fileListView.Name = "fileListView";
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = View.Details;
            this.fileListView.DoubleClick += new EventHandler(this.OnPlayClick);
            this.fileListView.DragDrop += new DragEventHandler(this.listView_DragDrop);
            this.fileListView.DragEnter += new DragEventHandler(this.listView_DragEnter);
            this.fileListView.MouseUp += new MouseEventHandler(this.OnListMouseUp);
            componentResourceManager.ApplyResources(this.columnHeader1, "columnHeader1");
            componentResourceManager.ApplyResources(this.openOutputFolderButton, "openOutputFolderButton");
            this.openOutputFolderButton.Name = "openOutputFolderButton";
            this.openOutputFolderButton.UseVisualStyleBackColor = true;
            this.openOutputFolderButton.Click += new EventHandler(this.btnOpenFolder_Click);
            this.copyParametersButton.BackColor = SystemColors.Control;
            componentResourceManager.ApplyResources(this.copyParametersButton, "copyParametersButton");
            this.copyParametersButton.Name = "copyParametersButton";
            this.copyParametersButton.UseVisualStyleBackColor = true;
            this.copyParametersButton.Click += new EventHandler(this.OnEmptyClick);
            componentResourceManager.ApplyResources(this.button7, "button7");
            this.button7.Name = "button7";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new EventHandler(this.dlgPath_Click);
            this.textBox.BackColor = SystemColors.Window;
            componentResourceManager.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            this.textBox.TextChanged += new EventHandler(this.OnEmptyClick);
            this.textBox.Leave += new EventHandler(this.buttonFilesOutput_Click);
            componentResourceManager.ApplyResources(this.renameButton, "renameButton");
            this.renameButton.Name = "renameButton";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new EventHandler(this.OnSaveWithExtensionClick);
            componentResourceManager.ApplyResources(this.button8, "button8");
            this.button8.Name = "button8";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new EventHandler(this.OnBtnConvert);
            componentResourceManager.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = SystemColors.GrayText;
            this.label4.Name = "label4";
            this.AutoScaleMode = AutoScaleMode.None;
            componentResourceManager.ApplyResources(this, "$this");
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.doubleCombo);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.fileListView);
            this.Controls.Add(this.openOutputFolderButton);
            this.Controls.Add(this.copyParametersButton);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Activated += new EventHandler(this.OnEmptyClick);
            this.Load += new EventHandler(this.OnEmptyClick);
            this.Shown += new EventHandler(this.OnEmptyClick);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private FolderBrowserDialog folderBrowserDialog;
        private OpenFileDialog openFileDialog;
        private OpenFileDialog openFileDialog2;
        private SaveFileDialog saveFileDialog;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem copyParametersMenuItem;
        private ToolStripMenuItem menuItem1;
        private ToolStripMenuItem menuItem2;
        private ToolStripMenuItem menuItem3;
        private ToolStripMenuItem menuItem4;
        private ToolStripMenuItem menuItem5;
        private ToolStripMenuItem openOutputFolderMenuItem;
        private ToolStripMenuItem renameMenuItem;
        private ToolStripMenuItem removeAllMenuItem;
        private ToolStripMenuItem outputFolderMenuItem;
        private ToolStripMenuItem removeMenuItem;
        private ToolStripMenuItem dvdVideoConverterMenuItem;
        private ToolStripMenuItem restartMenuItem;
        private ToolStripSeparator separator1;
        private ToolStripSeparator separator2;
        private ToolStripSeparator separator3;
        private ToolStripSeparator separator4;
        private ToolStripSeparator separator5;
        private ToolStripSeparator separator6;
        private Timer timer1;
        private Timer timer2;
        private ToolTip toolTip;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button openOutputFolderButton;
        private Button copyParametersButton;
        private Button renameButton;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private DoubleCombo doubleCombo;
        private ComboBox comboBox;
        private SkinListView fileListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TextBox textBox;
    }
}
