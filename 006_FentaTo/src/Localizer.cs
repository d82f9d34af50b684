/*
 * Loads label translations from XML *.lng files into static per-language dictionaries and serves
 * lookups for the selected language through the singleton LC indexer. Initialize must run before
 * lookups return text, because until a language is selected the indexer returns null.
 * ChangeLanguage swaps the active dictionary and raises a weakly held event, so subscribers can
 * reload their labels without the subscription keeping them alive.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using FentaTo.Log;

namespace FentaTo
{
    public class Localizer
    {
        public delegate void LanguageChangeDelegate();

        static List<string> LangsList = new List<string>();
        public static IEnumerable<string> Languages => LangsList;
        static Dictionary<string, Dictionary<string, string>> Labels = new Dictionary<string, Dictionary<string, string>>();
        static Dictionary<string, string> CurrLabels = null;

        public static string CurrentLanguage { get; private set; }

        protected Localizer() { }

        static Localizer _LC = new Localizer();
        public static Localizer LC => _LC;
        

        public string this[string varName]
        {
            get
            {
                if (CurrLabels == null) return null;

                string retval = null;
                // A missing label comes back as its key in brackets, e.g. "Title" gives "[Title]",
                // so untranslated text shows up on screen instead of null.
                if (!CurrLabels.TryGetValue(varName, out retval)) return "[" + varName + "]";
                return retval;
            }
        }

        /// <summary>
        /// Expected shape: a localizer root holding language elements with a name attribute, each
        /// holding module elements with a name, each holding label elements with an id and the
        /// text. Several files may add labels to the same language. Returns false after logging
        /// when no files are found or any file fails to load or parse.
        /// </summary>
        public static bool Initialize(string langDir, bool withModules)
        {
            try
            {
                int ignored = 0;
                LangsList.Clear();
                Labels.Clear();
                string[] files = Directory.GetFiles(langDir, "*.lng");
                if (files.Length == 0)
                {
                    Logs.Log(Logs.LogLevel.Error, "No language files in path {0}", langDir);
                    return false;
                }

                for (int i = 0; i < files.Length; i++)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(files[i]);
                    XmlHelper xh = new XmlHelper(doc);
                    XmlNode root = xh.SelectSingleNode("localizer");
                    if (root == null) throw new IOException("Invalid localizer file format: \"" + files[i] + "\". Root node must be 'localizer'.");
                    xh.Node = root;
                    XmlNodeList langs = xh.SelectNodes("language");
                    foreach (XmlNode lang in langs)
                    {
                        xh.Node = lang;
                        string langName = xh.GetAttrValue("", "name");
                        if (string.IsNullOrEmpty(langName)) continue;
                        if (!LangsList.Contains(langName)) LangsList.Add(langName);
                        Dictionary<string, string> currentLang = GetLabels(langName);

                        // The first language read becomes current only while no language is set; a
                        // language named English, in any letter case, takes over whenever it is
                        // read.
                        if (CurrentLanguage == null || langName.Equals("English", StringComparison.CurrentCultureIgnoreCase))
                        {
                            CurrentLanguage = langName;
                            CurrLabels = currentLang;
                        }

                        XmlNodeList modules = xh.SelectNodes("module");
                        foreach (XmlNode module in modules)
                        {
                            xh.Node = module;
                            string moduleName = xh.GetAttrValue("", "name");
                            if (string.IsNullOrEmpty(moduleName)) continue;

                            XmlNodeList labels = xh.SelectNodes("label");
                            foreach (XmlNode label in labels)
                            {
                                xh.Node = label;
                                string labelName = xh.GetAttrValue("", "id");
                                if (labelName == null) continue;
                                // Literal backslash-r-backslash-n sequences in the label text
                                // become real line breaks.
                                string labelValue = label.InnerText.Replace(@"\r\n", "\r\n");
                                // With withModules the key is qualified by its module, e.g. module
                                // Main with id Ok gives "Main.Ok". Without it, equal ids in
                                // different modules collide.
                                string labelKey = (withModules) ? string.Format("{0}.{1}", moduleName, labelName) : labelName;
                                // The first definition of a key wins; later ones are only counted
                                // for the warning logged after the loop.
                                if (!currentLang.ContainsKey(labelKey)) currentLang.Add(labelKey, labelValue);
                                else ignored++;
                            }
                        }
                    }
                }
                if (ignored > 0) Logs.Log(Logs.LogLevel.Warning, "Language library found a few duplicated labels: {0}", ignored);
            }
            catch (Exception err)
            {
                Logs.Log(Logs.LogLevel.Error, err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the language's dictionary, creating and registering an empty one on first use,
        /// so labels from later files merge into it.
        /// </summary>
        static Dictionary<string, string> GetLabels(string langName)
        {
            Dictionary<string, string> retval = null;
            if (!Labels.TryGetValue(langName, out retval))
            {
                retval = new Dictionary<string, string>();
                Labels.Add(langName, retval);
            }
            return retval;
        }

        /// <summary>
        /// Subscribers are stored through WeakEvent, so an object that subscribes and is otherwise
        /// unreferenced can be collected without unsubscribing.
        /// </summary>
        static WeakEvent<LanguageChangeDelegate> mLangChangeEvent = new WeakEvent<LanguageChangeDelegate>();
        public static event LanguageChangeDelegate LanguageChangeEvent
        {
            add { mLangChangeEvent.AddHandler(value); }
            remove { mLangChangeEvent.RemoveHandler(value); }
        }

        /// <summary>
        /// Only languages loaded by Initialize can be selected. The event is raised after the new
        /// labels are in place, so handlers already read the new language.
        /// </summary>
        public static bool ChangeLanguage(string langName)
        {
            Dictionary<string, string> langLabels = null;
            if (!Labels.TryGetValue(langName, out langLabels))
            {
                Logs.Log(Logs.LogLevel.Error, "Language {0} not found", langName);
                return false;
            }

            Logs.Log(Logs.LogLevel.Debug, "Language was changed to {0}", langName);
            CurrentLanguage = langName;
            CurrLabels = langLabels;
            RaiseEvent();
            return true;
        }

        static void RaiseEvent()
        {
            mLangChangeEvent.Raise();
        }
    }
}
