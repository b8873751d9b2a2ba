using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.PresetEditor
{
    /// <summary>
    /// An editor of the video presets, made by the property manager from its code object name.
    /// ShowModal edits preset (a new one when it is new) within Presets and gives the edited one.
    /// </summary>
    public interface IPresetEditor
    {
        /// <summary>
        /// The name under which the engine's capability is given to the editor in its settings.
        /// </summary>
        string CapabilityKey { get; }

        /// <summary>
        /// The name under which the program's extender is given to the editor in its settings.
        /// </summary>
        string ExtenderKey { get; }

        PresetCollection Presets { get; set; }

        bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset editedPreset);

        void SetIcon(Icon icon);
    }
}
