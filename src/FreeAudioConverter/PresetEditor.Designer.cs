namespace FreeAudioConverter
{
    partial class PresetEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetEditor));
            this.topSeparatorLabel = new System.Windows.Forms.Label();
            this.deleteButton = new System.Windows.Forms.Button();
            this.presetLabel = new System.Windows.Forms.Label();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.bottomSeparatorLabel = new System.Windows.Forms.Label();
            this.restoreButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.optionsButton = new System.Windows.Forms.Button();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.bitrateLabel = new System.Windows.Forms.Label();
            this.sampleRateLabel = new System.Windows.Forms.Label();
            this.channelsLabel = new System.Windows.Forms.Label();
            this.presetNameButton = new System.Windows.Forms.Button();
            this.sampleRateComboBox = new System.Windows.Forms.ComboBox();
            this.channelsComboBox = new System.Windows.Forms.ComboBox();
            this.bitrateComboBox = new System.Windows.Forms.ComboBox();
            this.presetComboBox = new System.Windows.Forms.ComboBox();
            this.buttonsPanel.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topSeparatorLabel
            // 
            this.topSeparatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.topSeparatorLabel, "topSeparatorLabel");
            this.topSeparatorLabel.Name = "topSeparatorLabel";
            // 
            // deleteButton
            // 
            this.deleteButton.Image = global::FreeAudioConverter.Properties.Resources.deleteBtn;
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // presetLabel
            // 
            resources.ApplyResources(this.presetLabel, "presetLabel");
            this.presetLabel.Name = "presetLabel";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.bottomSeparatorLabel);
            this.buttonsPanel.Controls.Add(this.restoreButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // bottomSeparatorLabel
            // 
            this.bottomSeparatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.bottomSeparatorLabel, "bottomSeparatorLabel");
            this.bottomSeparatorLabel.Name = "bottomSeparatorLabel";
            // 
            // restoreButton
            // 
            this.restoreButton.Image = global::FreeAudioConverter.Properties.Resources.restoreBtn;
            resources.ApplyResources(this.restoreButton, "restoreButton");
            this.restoreButton.Name = "restoreButton";
            this.restoreButton.UseVisualStyleBackColor = true;
            this.restoreButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, "optionsButton");
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.UseVisualStyleBackColor = true;
            // 
            // settingsPanel
            // 
            this.settingsPanel.Controls.Add(this.bitrateLabel);
            this.settingsPanel.Controls.Add(this.sampleRateLabel);
            this.settingsPanel.Controls.Add(this.channelsLabel);
            this.settingsPanel.Controls.Add(this.presetNameButton);
            this.settingsPanel.Controls.Add(this.sampleRateComboBox);
            this.settingsPanel.Controls.Add(this.channelsComboBox);
            this.settingsPanel.Controls.Add(this.bitrateComboBox);
            resources.ApplyResources(this.settingsPanel, "settingsPanel");
            this.settingsPanel.Name = "settingsPanel";
            // 
            // bitrateLabel
            // 
            resources.ApplyResources(this.bitrateLabel, "bitrateLabel");
            this.bitrateLabel.Name = "bitrateLabel";
            // 
            // sampleRateLabel
            // 
            resources.ApplyResources(this.sampleRateLabel, "sampleRateLabel");
            this.sampleRateLabel.Name = "sampleRateLabel";
            // 
            // channelsLabel
            // 
            resources.ApplyResources(this.channelsLabel, "channelsLabel");
            this.channelsLabel.Name = "channelsLabel";
            // 
            // presetNameButton
            // 
            resources.ApplyResources(this.presetNameButton, "presetNameButton");
            this.presetNameButton.Name = "presetNameButton";
            this.presetNameButton.UseVisualStyleBackColor = true;
            this.presetNameButton.Click += new System.EventHandler(this.presetNameButton_Click);
            // 
            // sampleRateComboBox
            // 
            this.sampleRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sampleRateComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.sampleRateComboBox, "sampleRateComboBox");
            this.sampleRateComboBox.Name = "sampleRateComboBox";
            this.sampleRateComboBox.SelectedIndexChanged += new System.EventHandler(this.sampleRateComboBox_SelectedIndexChanged);
            // 
            // channelsComboBox
            // 
            this.channelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.channelsComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.channelsComboBox, "channelsComboBox");
            this.channelsComboBox.Name = "channelsComboBox";
            // 
            // bitrateComboBox
            // 
            this.bitrateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bitrateComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.bitrateComboBox, "bitrateComboBox");
            this.bitrateComboBox.Name = "bitrateComboBox";
            // 
            // presetComboBox
            // 
            this.presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetComboBox.FormattingEnabled = true;
            this.presetComboBox.Items.AddRange(new object[] {
            resources.GetString("presetComboBox.Items"),
            resources.GetString("presetComboBox.Items1"),
            resources.GetString("presetComboBox.Items2"),
            resources.GetString("presetComboBox.Items3"),
            resources.GetString("presetComboBox.Items4")});
            resources.ApplyResources(this.presetComboBox, "presetComboBox");
            this.presetComboBox.Name = "presetComboBox";
            this.presetComboBox.SelectedIndexChanged += new System.EventHandler(this.presetComboBox_SelectedIndexChanged);
            // 
            // PresetEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.topSeparatorLabel);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.presetLabel);
            this.Controls.Add(this.buttonsPanel);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.settingsPanel);
            this.Controls.Add(this.presetComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PresetEditor";
            this.ShowIcon = false;
            this.buttonsPanel.ResumeLayout(false);
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox presetComboBox;
        private System.Windows.Forms.ComboBox sampleRateComboBox;
        private System.Windows.Forms.ComboBox channelsComboBox;
        private System.Windows.Forms.ComboBox bitrateComboBox;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.Button presetNameButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button optionsButton;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button restoreButton;
        private System.Windows.Forms.Label bitrateLabel;
        private System.Windows.Forms.Label sampleRateLabel;
        private System.Windows.Forms.Label channelsLabel;
        private System.Windows.Forms.Label presetLabel;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Label topSeparatorLabel;
        private System.Windows.Forms.Label bottomSeparatorLabel;
    }
}
