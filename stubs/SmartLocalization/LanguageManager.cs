// Stand-in for the localization library's language manager (namespace SmartLocalization): the
// loaded language's texts by key, and its localized textures.
//
// Each language is one UTF-8 text file in the engine's Resources folder,
// Resources/Localization/<code>.txt (for example en.txt, ru.txt), one "Key=Value" a line: the key
// runs to the first '=', blank lines and lines starting with '#' are skipped, and in a value "\n"
// stands for a newline and "\\" for a backslash. A localized texture is an image file
// Resources/Localization/<code>/<name>.png.
//
// The manager lives on an object kept across scene loads, so the host's Player.Reset destroys it
// and the next Instance starts again in English.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        private const string DefaultLanguage = "en";
        private const string Folder = "Localization/";

        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        private string loadedLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                    instance.ChangeLanguage(DefaultLanguage);
                }
                return instance;
            }
        }

        /// <summary>The code of the loaded language, such as "en" or "ru".</summary>
        public string LoadedLanguage
        {
            get { return loadedLanguage ?? DefaultLanguage; }
        }

        /// <summary>Loads the language's file; an unknown code keeps the loaded language.</summary>
        public void ChangeLanguage(string languageCode)
        {
            var file = string.IsNullOrEmpty(languageCode) ? null : Resources.Load<TextAsset>(Folder + languageCode);
            if (file == null)
            {
                Debug.LogWarning("LanguageManager: no language file for '" + languageCode + "'");
                return;
            }
            texts.Clear();
            Parse(file.text, texts);
            loadedLanguage = languageCode;
        }

        /// <summary>The text for the key in the loaded language; a missing key gives the key itself.</summary>
        public string GetTextValue(string key)
        {
            if (key == null) return string.Empty;
            string value;
            if (texts.TryGetValue(key, out value)) return value;
            Debug.LogWarning("LanguageManager: no text for key '" + key + "' in '" + LoadedLanguage + "'");
            return key;
        }

        /// <summary>The loaded language's texture of that name, or null when it has none.</summary>
        public Texture GetTexture(string textureName)
        {
            if (string.IsNullOrEmpty(textureName)) return null;
            return Resources.Load<Texture>(Folder + LoadedLanguage + "/" + textureName);
        }

        private static void Parse(string content, Dictionary<string, string> into)
        {
            if (content.Length > 0 && content[0] == '\uFEFF') content = content.Substring(1);
            foreach (var raw in content.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                into[line.Substring(0, eq).Trim()] = Unescape(line.Substring(eq + 1));
            }
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0) return value;
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[i + 1];
                    if (next == 'n') { sb.Append('\n'); i++; continue; }
                    if (next == '\\') { sb.Append('\\'); i++; continue; }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
