using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Formatter provides interface to the specified resource manager to lookup the specified resource id
    /// and generate a string according to its pattern, with args to embedded in the lookup result.
    /// </summary>
    public class StringFormaterDesc
    {
        public ResourceManager _resManager { get; set; }

        public string _resId { get; set; }

        public object[] _args { get; set; }

        public Dictionary<string, string> _messageDict { get; set; }

        public StringFormaterDesc(ResourceManager resManager, string resId)
        {
            this._resManager = resManager;
            this._resId = resId;
        }

        public StringFormaterDesc(ResourceManager resManager, string resId, params object[] args)
        {
            this._resManager = resManager;
            this._resId = resId;
            this._args = args;
        }

        public string FormatByDefault()
        {
            return this.FormatByCulture(CultureInfo.CurrentUICulture);
        }

        public string FormatByCulture(CultureInfo cultInfo)
        {
            // GetString with a null culture uses the current UI culture.
            var pattern = _resManager.GetString(_resId, cultInfo);
            if (_args == null)
            {
                // Without args, the pattern still goes through string.Format with one empty
                // argument. A {0} placeholder renders as empty, and literal braces must be
                // escaped.
                return string.Format(cultInfo, pattern, string.Empty);
            }
            else
            {
                return string.Format(cultInfo, pattern, _args);
            }
        }

        /// <summary>
        /// This method for identifying language tag which must
        /// be either RFC-3066 id or Iso-639 lower case two-letter id.
        /// RFC-3066 id usually contains letters and digit which may
        /// be convert to CultureInfo class, but id which only contains
        /// letters perhaps can't be supported.
        /// </summary>
        /// <param name="locale">Language tag.</param>
        /// <returns></returns>
        public string Format(string locale)
        {
            // A null locale falls through to the current UI culture. An unknown tag throws
            // CultureNotFoundException from GetCultureInfo.
            CultureInfo cult = locale == null ? null :
                             System.Globalization.CultureInfo.GetCultureInfo(locale);
            return this.FormatByCulture(cult);
        }

        /// <summary>
        /// Generate localized contents dictionary according to its resource manager.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GenerateMessageDict()
        {
            // Built only once, so later changes to _args or _resManager do not refresh the cached
            // dictionary. Without a resource manager, null is returned.
            if (_messageDict == null && _resManager != null)
            {
                _messageDict = new Dictionary<string, string>();
                for (int i = 0; i < _langList.Length; ++i)
                {
                    string lang = _langList[i];
                    string message = this.Format(lang);
                    if (lang != null && message != null)
                    {
                        // Keys are the language tags from _langList.
                        _messageDict.Add(lang, message);
                    }
                }
            }

            return this._messageDict;
        }

        public List<string[]> getLocalizedMessageList()
        {
            // Stays null when no dictionary could be built. Otherwise each entry is a two-element
            // array of tag and message.
            List<string[]> objectList = null;
            this.GenerateMessageDict();
            if (this._messageDict != null)
            {
                objectList = new List<string[]>();
                foreach (KeyValuePair<string, string> entry in _messageDict)
                {
                    objectList.Add(new string[] { entry.Key, entry.Value });
                }
            }

            return objectList;
        }

        public static readonly string[] _langList =
        {
            "en", // English
            "de", // German
            "es", // Spanish
            "fr", // French
            "ja", // Japanese
            "zh-cn" // Simple Chinese
        };
    }
}
