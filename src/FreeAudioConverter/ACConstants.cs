/*
 * Turns numeric conversion error codes and file extensions into display text, each fetched by a
 * fixed id from Message.GetString. Both lookups return an empty string when nothing matches
 * instead of throwing.
 */
using System;
using System.Media;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using AlnoZa;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.AudioTagsEditor;
using AlnoZa.DialogForms;
using AlnoZa.SimpleLogger;
using AlnoZa.Utils;
using System.Security;
using System.Security.Cryptography;

namespace FreeAudioConverter
{
    public class ACConstants
    {
        /// <summary>
        /// These codes are compared as case labels in FormatAcCovertErrorCode, so each must stay
        /// distinct; two constants with the same value would stop the switch from compiling.
        /// </summary>
        public const long AC_NOINTERNETCONNECT = 105;
        public const long AC_INVALIDLOGIN = 102;
        public const long AC_INVALIDPARAM = 113;
        public const long AC_CANCELCONVERT = 114;
        public const long AC_UPLOAD_ERROR = 115;
        public const long AC_UPLOAD_UNKNOWN_TYPE = 116;
        public const long AC_UNKNOWN_ERROR = 1;
        /// <summary>
        /// Any code that is not one of the seven constants, such as 0 or 200, falls out of the
        /// switch and gets String.Empty.
        /// </summary>
        public static string FormatAcCovertErrorCode(long errorCode)
        {
            switch (errorCode)
            {
                case AC_NOINTERNETCONNECT:
                    return Message.GetString(18346);
                case AC_INVALIDLOGIN:
                    return Message.GetString(18390);
                case AC_INVALIDPARAM:
                    return Message.GetString(18424);
                case AC_CANCELCONVERT:
                    return Message.GetString(18488);
                case AC_UPLOAD_ERROR:
                    return Message.GetString(18522);
                case AC_UPLOAD_UNKNOWN_TYPE:
                    return Message.GetString(18556);
                case AC_UNKNOWN_ERROR:
                    return Message.GetString(18616);
            }
            return String.Empty;
        }
        /// <summary>
        /// The extension must include its leading dot, so ".mp3" matches and "mp3" does not. It
        /// must not be null, because ToLower is called on it directly.
        /// </summary>
        public static string GetMediaType(string ext)
        {
            string mediaType = "";

            // The extension is lowercased before matching, so ".FLAC" and ".flac" pick the same
            // case.
            switch (ext.ToLower())
            {
                case ".mp3":
                    mediaType = Message.GetString(18824);
                    break;

                // These five extensions share one string id, so all of them get the same text.
                case ".wma":
                case ".wav":
                case ".m4a":
                case ".aac":
                case ".ogg":
                    mediaType = Message.GetString(18846);
                    break;

                case ".flac":
                    mediaType = Message.GetString(18880);
                    break;
                case ".opus":
                    mediaType = Message.GetString(18902);
                    break;
                case ".ape":
                    mediaType = Message.GetString(18934);
                    break;

                case ".avi":
                    mediaType = Message.GetString(18994);
                    break;

                case ".3gp":
                    mediaType = Message.GetString(19018);
                    break;

                case ".flv":
                    mediaType = Message.GetString(19054);
                    break;

                case ".mp4":
                    mediaType = Message.GetString(19088);
                    break;
                case ".mkv":
                    mediaType = Message.GetString(19112);
                    break;
            }
            // An unmatched extension such as ".txt" keeps the initial empty value.
            return mediaType;
        }
    }
}
