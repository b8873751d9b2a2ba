/*
 * Builds a custom audio preset for one output format, starting from a chosen base preset, and
 * appends it to the presets XML file; it can also delete a preset or restore presets from default
 * copies. The main constructor fills the preset list from the presets file, fills the sample-rate,
 * channel and bitrate lists, and loads the profile XML for the format. It then copies the selected
 * preset's channels, sample rate and bitrate into the three combo boxes through SelectChannels,
 * SelectSampleRate and SelectBitrate, which the preset selection handler also calls. The OK
 * handler reads those boxes back into userPreset and writes it to the file, and Delete removes a
 * node from the loaded profile document before saving it to the presets path.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;

using AlnoZa.Utils;
using AlnoZa.Resources;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.SimpleLogger;
using AlnoZa.AppFx;

namespace FreeAudioConverter
{
    public partial class PresetEditor : LocalizableForm
    {
        private Log logger;

        /// <summary>
        /// Set only by the constructor that takes a converter; the other two constructors leave it
        /// null.
        /// </summary>
        private CVideoConverterClass converter = null;

        /// <summary>
        /// Format index from 0 to 7. It picks the bitrate table, the profile file and whether the
        /// bitrate controls show, and it is written into the saved preset.
        /// </summary>
        private int audioFormat;
        /// <summary>
        /// Passed by ref when the PresetName dialog is created; the OK handler takes the name from
        /// that dialog through getPresetName, not from this field.
        /// </summary>
        private string presetNameText;
        /// <summary>
        /// Bitrate table in kbps, 6 rows by 12 columns, where a 0 entry means no choice and is
        /// skipped. The constructor reads the row given by audioFormat, while the sample-rate
        /// handler reads the row given by the sample-rate index.
        /// </summary>
        private long[,] bitrates;
        /// <summary>
        /// Пользовательский и текущий пресеты
        /// </summary>
        private Preset userPreset;

        /// <summary>
        /// Registry access under the converter's key; the OK handler stores the new preset path
        /// here as CurrentPreset.
        /// </summary>
        private Regedit regedit;
        /// <summary>
        /// Parallel to defaultProfileFiles: both hold 8 paths indexed by audioFormat, from mp3 at 0
        /// to flac at 7.
        /// </summary>
        private string[] profileFiles;
        private string[] defaultProfileFiles;
        /// <summary>
        /// Restore copies this default file over presetsPath.
        /// </summary>
        private string defaultPresetsPath;
        /// <summary>
        /// The OK handler appends new presets to this file, and Delete and Restore overwrite it.
        /// </summary>
        private string presetsPath;

        /// <summary>
        /// Created once in the constructor and shown again on each name-button click, so the last
        /// entered name is the one the OK handler gets.
        /// </summary>
        private PresetName presetNameForm;
        /// <summary>
        /// Profile XML for the current format; Delete searches its /autoupdater/profile nodes by
        /// name.
        /// </summary>
        private XmlDocument profilesDocument;

        /// <summary>
        /// Upper bound for the index in FillPresetsComboBox. The main constructor calls that method
        /// before setting this, so at that moment it is 0 and the first preset is chosen.
        /// </summary>
        private int formatCount;


        /// <summary>
        /// Text pieces shared by the lists and the OK handler: 1 to 5 become the sample-rate items,
        /// 6 to 8 the channel items, and the OK handler also compares against them and joins them
        /// into preset markup.
        /// </summary>
        private static readonly string ProfileText1;
        private static readonly string ProfileText2;
        private static readonly string ProfileText3;
        private static readonly string ProfileText4;
        private static readonly string ProfileText5;
        private static readonly string ProfileText6;
        private static readonly string ProfileText7;
        private static readonly string ProfileText8;
        private static readonly string ProfileText9;
        private static readonly string ProfileText10;
        private static readonly string ProfileText11;
        private static readonly string ProfileText12;
        private static readonly string ProfileText13;
        private static readonly string ProfileText14;
        private static readonly string ProfileText15;
        private static readonly string ProfileText16;

        /// <summary>
        /// Stores the logger and builds the controls only; no paths, lists or presets are loaded.
        /// </summary>
        public PresetEditor(Log log)
        {
            logger = log;
            InitializeComponent();
        }
        /// <summary>
        /// format picks the bitrate table and profile file, pathToPresets and pathToDefPreset are
        /// the working and default preset files, and numSelPreset is the preset shown first.
        /// </summary>
        public PresetEditor(int format, string pathToPresets, string pathToDefPreset, int formatsCount, Log log, int numSelPreset)
        {
            logger = log;
            InitializeComponent();
            regedit = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            bitrateComboBox.Visible = true;
            bitrateLabel.Visible = true;
            defaultPresetsPath = pathToDefPreset;
            presetsPath = pathToPresets;
            audioFormat = format;
            // Ends the process if the presets file yields no presets, so the selected item read
            // next is present.
            FillPresetsComboBox(presetComboBox, pathToPresets, audioFormat);
            
            // userPreset is set here only briefly; it is replaced by a new Preset further down.
            ComboBoxItem<Preset> item = presetComboBox.SelectedItem as ComboBoxItem<Preset>;
            
            userPreset = item.Value;
            formatCount = formatsCount;

            // These five items are positional: index 0 to 4 matches the rates 8000, 11025, 22050,
            // 44100 and 48000 used by SelectSampleRate and the OK handler.
            sampleRateComboBox.Items.Add(ProfileText1);
            sampleRateComboBox.Items.Add(ProfileText2);
            sampleRateComboBox.Items.Add(ProfileText3);
            sampleRateComboBox.Items.Add(ProfileText4);
            sampleRateComboBox.Items.Add(ProfileText5);

            // Index 0, 1 and 2 match AudioChannels values 0, 1 and 2 in SelectChannels and the OK
            // handler.
            channelsComboBox.Items.Add(ProfileText6);
            channelsComboBox.Items.Add(ProfileText7);
            channelsComboBox.Items.Add(ProfileText8);
            
            this.profileFiles = new string[8];
            this.defaultProfileFiles = new string[8];
            this.profileFiles[0] = Path.Combine(FileUtils.ProfilesFolder, "mp3.pro");
            this.profileFiles[1] = Path.Combine(FileUtils.ProfilesFolder, "m4a.pro");
            this.profileFiles[2] = Path.Combine(FileUtils.ProfilesFolder, "oga.pro");
            this.profileFiles[3] = Path.Combine(FileUtils.ProfilesFolder, "ac3.pro");
            this.profileFiles[4] = Path.Combine(FileUtils.ProfilesFolder, "wav.pro");
            this.profileFiles[5] = Path.Combine(FileUtils.ProfilesFolder, "mp2.pro");
            this.profileFiles[6] = Path.Combine(FileUtils.ProfilesFolder, "ogg.pro");
            this.profileFiles[7] = Path.Combine(FileUtils.ProfilesFolder, "flac.pro");
            
            this.defaultProfileFiles[0] = Path.Combine(FileUtils.ProfilesFolder, "default_mp3.pro");
            this.defaultProfileFiles[1] = Path.Combine(FileUtils.ProfilesFolder, "default_m4a.pro");
            this.defaultProfileFiles[2] = Path.Combine(FileUtils.ProfilesFolder, "default_oga.pro");
            this.defaultProfileFiles[3] = Path.Combine(FileUtils.ProfilesFolder, "default_ac3.pro");
            this.defaultProfileFiles[4] = Path.Combine(FileUtils.ProfilesFolder, "default_wav.pro");
            this.defaultProfileFiles[5] = Path.Combine(FileUtils.ProfilesFolder, "default_mp2.pro");
            this.defaultProfileFiles[6] = Path.Combine(FileUtils.ProfilesFolder, "default_ogg.pro");
            this.defaultProfileFiles[7] = Path.Combine(FileUtils.ProfilesFolder, "default_flac.pro");

            // For a format outside 0 to 7 the switch below keeps this new table, whose entries are
            // all 0, so no bitrate items are added.
            long[,] bitrateTable = new long[6, 12];

            // This raises the preset selection handler, but the bitrate list is still empty here,
            // so the handler's guard skips it. An index past the list end throws
            // ArgumentOutOfRangeException.
            presetComboBox.SelectedIndex = numSelPreset;

            // Format 0 uses the Mp3 table, 4 uses Wav, 5 uses Mp2, and every other listed format
            // uses Common.
            switch (audioFormat)
            {
                case 0:
                    bitrateTable = BitrateTables.Audio.Mp3;
                    break;

                case 1:
                    bitrateTable = BitrateTables.Audio.Common;
                    break;

                case 2:
                    bitrateTable = BitrateTables.Audio.Common;
                    break;

                case 3:
                    bitrateTable = BitrateTables.Audio.Common;
                    break;

                case 4:
                    bitrateTable = BitrateTables.Audio.Wav;
                    break;

                case 5:
                    bitrateTable = BitrateTables.Audio.Mp2;
                    break;

                case 6:
                    bitrateTable = BitrateTables.Audio.Common;
                    break;

                case 7:
                    bitrateTable = BitrateTables.Audio.Common;
                    break;
            }
            this.bitrates = bitrateTable;
            this.bitrateComboBox.Items.Clear();
            // Builds items from row audioFormat, columns 0 to 11. For example, a column value of
            // 128 becomes "128kbps", and a 0 adds nothing.
            for (int i = 0; i < 12; i++)
            {
                long bitrateKbps = 0L;
                
                // Formats 5, 6 and 7 get no bitrate choices. bitrateKbps stays 0, so nothing is added
                // and the bitrate controls are hidden.
                if ((this.audioFormat == 5) || (this.audioFormat == 6) || (this.audioFormat == 7))
                {
                    this.bitrateComboBox.Visible = false;
                    this.bitrateLabel.Visible = false;
                }
                else
                {
                    bitrateKbps = this.bitrates[this.audioFormat, i];
                }
                if (bitrateKbps != 0L)
                {
                    this.bitrateComboBox.Items.Add(bitrateKbps.ToString() + "kbps");
                }
                // This runs after each column, so it selects within the partial list; only the
                // call after the last column sees the full list.
                SelectBitrate(this.userPreset);
            }
            this.presetNameForm = new PresetName(ref this.presetNameText);
            // A new Preset replaces the one taken from the list, and this new object is what the
            // OK handler fills and getUserPreset returns.
            this.userPreset = new Preset();

            regedit = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            
            SelectChannels(this.userPreset);
            SelectBitrate(this.userPreset);
            // The index changes from -1, which raises the sample-rate handler. That handler
            // rebuilds the bitrate list from row 0 of bitrates and selects its first item,
            // replacing the list built above.
            sampleRateComboBox.SelectedIndex = 0;
           

            profilesDocument = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the profile file are not
            // fetched.
            profilesDocument.XmlResolver = null;
            // Loads profileFiles[audioFormat]; any other format value leaves the document empty.
            switch (this.audioFormat)
            {
                case 0:
                   profilesDocument.Load(profileFiles[0]);
                    break;
                case 1:
                    profilesDocument.Load(profileFiles[1]);
                    break;
                case 2:
                    profilesDocument.Load(profileFiles[2]);
                    break;
                case 3:
                    profilesDocument.Load(profileFiles[3]);
                    break;
                case 4:
                    profilesDocument.Load(profileFiles[4]);
                    break;
                case 5:
                    profilesDocument.Load(profileFiles[5]);
                    break;
                case 6:
                    profilesDocument.Load(profileFiles[6]);
                    break;
                case 7:
                    profilesDocument.Load(profileFiles[7]);
                    break;
            }
            // Final sync: the selected preset's own channels, sample rate and bitrate override the
            // values set above.
            ComboBoxItem<Preset> cbItem = presetComboBox.SelectedItem as ComboBoxItem<Preset>;

            Preset valuePreset = cbItem.Value;

            SelectChannels(valuePreset);
            SelectSampleRate(valuePreset);
            SelectBitrate(valuePreset);
        }

        public PresetEditor(CVideoConverterClass converter)
        {
            this.converter = converter;
            regedit = new Regedit(Programs.WORK_AUDIO_CONVERTER_REGISTRY_KEY);
            InitializeComponent();
        }

        private void ReadSelectedPreset()
        {
            ComboBoxItem<Preset> valueItem = presetComboBox.SelectedItem as ComboBoxItem<Preset>;
            Preset valuePreset = valueItem.Value;
        }

        /// <summary>
        /// Loads presets from path. On a null or empty result it shows an error and ends the
        /// process with code 0. It fills comboBox, but it always sets the selection on
        /// presetComboBox, using index when 0 &lt;= index &lt; formatCount and 0 otherwise. For
        /// example, with formatCount 8, index 3 selects 3 and index 9 selects 0.
        /// </summary>
        private void FillPresetsComboBox(ComboBox comboBox, string path, int index)
        {
            
            List<Preset> presets = Preset.LoadPresets(path);
            if ((presets == null) || (presets.Count == 0))
            {
                if (presets != null && presets.Count == 0)
                {
                    MessageBox.Show("cl.Count == 0");
                }
                MessageBox.Show(CommonData.NoPresets, CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(0);
            }
            
            // The SelectedIndex set on the next line raises the preset selection handler, which
            // copies that preset into the three boxes.
            MediaFunctions.LoadPresetsToComboBox(comboBox, presets);
            presetComboBox.SelectedIndex = index >= 0 && index < formatCount ? index : 0;
            ReadSelectedPreset();
        }

        /// <summary>
        /// Reads the three boxes into userPreset. When the name dialog returns null nothing is
        /// written and the form only closes, but userPreset still holds the read values for
        /// getUserPreset.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            String presetName = presetNameForm.getPresetName();

            userPreset.Name = presetName;

            // If the text matches none of the three channel items, AudioChannels keeps its earlier
            // value.
            string channelsItem = channelsComboBox.SelectedItem.ToString();
            if (channelsItem == ProfileText6)
            {
                userPreset.AudioChannels = 0;
            }
            else if (channelsItem == ProfileText7)
            {
                userPreset.AudioChannels = 1;
            }
            else if (channelsItem == ProfileText8)
            {
                userPreset.AudioChannels = 2;
            }
            // ProfileText10 is used as a regex pattern, not a literal, and matching ignores case.
            string[] parts = Regex.Split(bitrateComboBox.SelectedItem.ToString(), ProfileText10, RegexOptions.IgnoreCase);
            // The text before the separator must be a whole number, e.g. "128" from "128kbps".
            // Otherwise int.Parse throws. Presets keep the bitrate in bits per second.
            userPreset.AudioBitrate = int.Parse(parts[0]) * 1000;
            userPreset.AudioFormat = audioFormat;
            // The list index picks the rate; for example, index 3 gives 44100.
            userPreset.AudioSampleRate = new int[] { 8000, 11025, 22050, 44100, 48000 }[sampleRateComboBox.SelectedIndex];
            
            int cbpos = presetComboBox.SelectedIndex;

            if (presetName != null)
            {
                XmlWriterSettings xwSettings = new XmlWriterSettings();

                xwSettings.Indent = true;
                xwSettings.IndentChars = ProfileText11;
                xwSettings.NewLineChars = ProfileText12;
                xwSettings.OmitXmlDeclaration = true;

                // This path is stored only in the registry as CurrentPreset; the preset itself is
                // appended to presetsPath.
                string  outputPath = Path.Combine(FileUtils.ProfilesFolder, (presetName + ProfileText13));
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // The new entry is added to the presets already saved in presetsPath.
                doc.Load(presetsPath);
                XmlDocumentFragment newItem = doc.CreateDocumentFragment();
                // Escaping the name turns characters such as <, & and quotes into entities, so a
                // name cannot break the markup; the number fields come from int.ToString.
                string fileContent = ProfileText3 + ProfileText4 +
                    ProfileText5 + System.Security.SecurityElement.Escape(presetName) + ProfileText5 +  //name
                    ProfileText6 + ProfileText7 +
                    ProfileText8
                        + userPreset.AudioFormat.ToString()
                        + ProfileText8   //audioformat
                    + ProfileText9
                        + userPreset.AudioBitrate.ToString()
                        + ProfileText9   //bitrate
                    + ProfileText10
                        + userPreset.AudioChannels.ToString()
                        + ProfileText10   //channels
                    + ProfileText11 + ProfileText11
                    + ProfileText12 + ProfileText12
                    + ProfileText13 + ProfileText13
                    + ProfileText14 + ProfileText14
                    + ProfileText15 + ProfileText15
                    + ProfileText16 + ProfileText16
                    + ProfileText3;
                // Setting InnerXml parses the text and throws XmlException if it is not
                // well-formed.
                newItem.InnerXml = fileContent;
                  
                
                // The fragment becomes the last child of the root, and Save rewrites the whole
                // file.
                doc.DocumentElement.AppendChild(newItem);
                doc.Save(presetsPath);
                regedit.SetValue("CurrentPreset", outputPath);
            }
            this.Close();
        }

        /// <summary>
        /// Returns the preset the OK handler filled; before OK it is the empty Preset created in
        /// the constructor.
        /// </summary>
        public Preset getUserPreset()
        {
            return userPreset;
        }

        /// <summary>
        /// Rebuilds the bitrate list from the row given by the sample-rate index. For example,
        /// index 2 reads row 2, columns 0 to 11, skipping zeros. It then selects the first item.
        /// </summary>
        private void sampleRateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bitrateComboBox.Items.Clear();
            for (int i = 0; i < 12; i++)
            {
                long bitrateKbps = this.bitrates[sampleRateComboBox.SelectedIndex, i];
                if (bitrateKbps != 0)
                {
                    bitrateComboBox.Items.Add(bitrateKbps.ToString() + "kbps");
                }
            }
            bitrateComboBox.SelectedIndex = 0;
        }

        private void presetNameButton_Click(object sender, EventArgs e)
        {
            this.presetNameForm.ShowDialog();
        }
        
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Restores each format's profile file from its default copy. The delete must come first,
        /// because File.Copy without overwrite throws if the target exists.
        /// </summary>
        private void restoreProfiles_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.profileFiles.Length; i++)
            {
                File.Delete(this.profileFiles[i]);
                File.Copy(this.defaultProfileFiles[i], this.profileFiles[i]);
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the profile node whose name element equals the
        /// selected item's Name, saves the document to presetsPath and drops the item from the
        /// list. If no node matches, only an error is logged.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            string presetName = "Delete preset?";
            string deleting = "Deleting";
            MessageBoxButtons okcancel = MessageBoxButtons.OKCancel;
            if (MessageBox.Show(presetName, deleting, okcancel) == DialogResult.OK)
            {
                ComboBoxItem<Preset> SelectedItem = (ComboBoxItem<Preset>)this.presetComboBox.SelectedItem;
                XmlNodeList nodes = this.profilesDocument.SelectNodes("/autoupdater/profile");
                XmlNode node = null;
                // The loop has no break, so with duplicate names the last matching node is
                // removed.
                foreach (XmlNode nodeX in nodes)
                {

                    if (nodeX["name"] != null && nodeX["name"].InnerText == SelectedItem.Name)
                    {
                        node = nodeX;
                    }
                }
                if (node != null)
                {
                    XmlNode parent = node.ParentNode;
                    parent.RemoveChild(node);
                    this.profilesDocument.Save(this.presetsPath);
                    this.presetComboBox.Items.Remove(this.presetComboBox.SelectedItem);
                    // After removing an item, the first preset left is selected, which raises the
                    // SelectedIndexChanged handler.
                    if (this.presetComboBox.Items.Count > 0)
                        this.presetComboBox.SelectedIndex = 0;
                }
                else
                {
                    this.logger.err("Not deleted: " + SelectedItem.Name);
                }
            }
        }

        private void restoreButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Deleting first lets File.Copy run without overwrite. The list is then refilled
                // from the default file, keeping the current index when it is below formatCount.
                File.Delete(this.presetsPath);
                File.Copy(this.defaultPresetsPath, this.presetsPath);
                this.FillPresetsComboBox(this.presetComboBox, this.defaultPresetsPath, this.presetComboBox.SelectedIndex);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Picks the first list rate at or above the preset's rate. For example, 16000 selects
        /// index 2 (22050), and any rate above 44100 selects index 4.
        /// </summary>
        private void SelectSampleRate(Preset preset)
        {
            if (preset.AudioSampleRate <= 8000)
            {
                this.sampleRateComboBox.SelectedIndex = 0;
            }
            else
            {
                if (preset.AudioSampleRate <= 11025)
                {
                    this.sampleRateComboBox.SelectedIndex = 1;
                }
                else
                {
                    if (preset.AudioSampleRate <= 22050)
                    {
                        this.sampleRateComboBox.SelectedIndex = 2;
                    }
                    else
                    {
                        if (preset.AudioSampleRate <= 44100)
                        {
                            this.sampleRateComboBox.SelectedIndex = 3;
                        }
                        else
                        {
                            this.sampleRateComboBox.SelectedIndex = 4;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps 0, 1 and 2 to the same list index; any other value leaves the current selection as
        /// it is.
        /// </summary>
        private void SelectChannels(Preset preset)
        {
            if (preset.AudioChannels == 0)
            {
                this.channelsComboBox.SelectedIndex = 0;
            }
            else
            {
                if (preset.AudioChannels == 1)
                {
                    this.channelsComboBox.SelectedIndex = 1;
                }
                else
                {
                    if (preset.AudioChannels == 2)
                    {
                        this.channelsComboBox.SelectedIndex = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Looks for an exact match in bits per second, for example 128000 against 128 * 1000.
        /// FindString then selects the first item starting with "128", matched case-insensitively,
        /// or -1 if none starts with it. With no match the last item is selected, which is -1 on an
        /// empty list.
        /// </summary>
        private void SelectBitrate(Preset preset)
        {
            int[] nArray = new int[] { 32, 48, 64, 80, 96, 112, 128, 160, 192, 256, 320 };
            int i = 0;
            while (i < nArray.Length)
            {
                if (preset.AudioBitrate == (nArray[i] * 1000))
                {
                    this.bitrateComboBox.SelectedIndex = this.bitrateComboBox.FindString(nArray[i].ToString());
                    return;
                }
                i++;
            }
            this.bitrateComboBox.SelectedIndex = bitrateComboBox.Items.Count - 1;
        }

        /// <summary>
        /// Same load and exit behaviour as FillPresetsComboBox, but it logs a trace line first and
        /// returns the list instead of filling a box.
        /// </summary>
        private List<Preset> LoadPresets(string path)
        {
            this.logger.trc("Presets in program:");
            List<Preset> list = Preset.LoadPresets(path);
            if ((list == null) || (list.Count == 0))
            {
                if (list != null && list.Count == 0)
                {
                    MessageBox.Show("list.Count==0");
                }
                MessageBox.Show(CommonData.NoPresets, CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(0);
            }
            return list;
        }

        private void presetComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires during construction, before all lists are filled, and under
            // Mono with no selection while Delete removes the chosen preset. Selecting into an
            // empty list would fail.
            if (channelsComboBox.Items.Count != 0 && bitrateComboBox.Items.Count != 0 && sampleRateComboBox.Items.Count != 0 && presetComboBox.SelectedItem != null)
            {
                ComboBoxItem<Preset> cbItem = presetComboBox.SelectedItem as ComboBoxItem<Preset>;

                Preset valuePreset = cbItem.Value;

                SelectChannels(valuePreset);
                // Sample rate must come before bitrate: a new sample-rate index raises its
                // handler, which rebuilds the bitrate list, and SelectBitrate must then select
                // within that rebuilt list.
                SelectSampleRate(valuePreset);
                SelectBitrate(valuePreset);
            }
        }
        

    }
}
