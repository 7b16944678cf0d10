/*
 * Loads localized strings from an XML text resource into one table per language code and returns
 * the text for an id in the chosen language. The lazily created shared instance needs init first:
 * it creates the table store, fills it through initStrings, and then maps a Unity language name to
 * a code. GetApplicationSystemLanguage supplies such a name, and GetText then reads the current
 * language's table, returning an empty string for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[XmlRootAttribute("stringresources")]
public class XMLLocalizedStringContainer {

	[XmlArray("strings")]
	[XmlArrayItem("string")]
	public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();
	
}

public class XMLLocalizedStringNode {

		[XmlAttribute("id")]
		public string    id;
		public string    en;
		public string    sk;
		public string    es;
		public string    pt;
		public string    it;
		public string    de;
		public string    fr;
		public string    ru;
		public string    chn;
		public string    chns;

}

public class LocalizationManager
{
	public static LocalizationManager instance;

	private Dictionary<string, Dictionary<string, string>> localizedContent;

	public static LocalizationManager i
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalizationManager();
			}
			return instance;
		}
	}


    /// <summary>
    /// Only these codes get tables, and each must equal a field name of XMLLocalizedStringNode,
    /// since initStrings looks fields up by this text.
    /// </summary>
    private string[] languages = new string[] { "en", "de", "fr", "es", "pt", "it", "ru" };
    Dictionary<string, string> unityLanguages = new Dictionary<string, string>();
    private string _currentLanguage = "en";

    public LocalizationManager() {

        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
        unityLanguages.Add("Russian", "ru");

        unityLanguages.Add("Slovak", "en");

    }
	public void initStrings() {
		XmlSerializer serializer = new XmlSerializer (typeof(XMLLocalizedStringContainer));
		Stream stream = new MemoryStream( (Resources.Load("localized_texts/LStrings") as TextAsset).bytes, false );

		XMLLocalizedStringContainer container = serializer.Deserialize( stream ) as XMLLocalizedStringContainer;
		stream.Close();   

		for (int i = 0; i < languages.Length; i++) {
			Dictionary<string, string> dict = new Dictionary<string, string>();
            string lang = languages[i];
            
            for (int j = 0; j < container.xmlLocalizedStringNodes.Count; j++)
            {
                // Reflection reads the field named by the code, so "de" reads node.de; the value
                // is null when the XML lacks that element.
                string value = (string)container.xmlLocalizedStringNodes[j].GetType().GetField(lang).GetValue(container.xmlLocalizedStringNodes[j]);
                // A repeated id throws here, since Dictionary.Add rejects duplicate keys.
                dict.Add(container.xmlLocalizedStringNodes[j].id, value);
            }
            localizedContent.Add(lang, dict);
		}
	}

    public static SystemLanguage GetApplicationSystemLanguage() {

        string systemlanguagestr = "English";

        SystemLanguage systemlanguage;

        // Off Android the Java calls throw, so Unity's own reported language is returned instead.
        try {

            AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject java_loc = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject US = cls_Locale.GetStatic<AndroidJavaObject>("US");

            // US English display names such as "German" match SystemLanguage member names for the
            // parse below.
            systemlanguagestr = java_loc.Call<string>("getDisplayLanguage", US);

        } catch {
            return Application.systemLanguage;
        }

        try {
            systemlanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), systemlanguagestr);
        } catch {
            systemlanguage = SystemLanguage.Unknown;
        }

        return systemlanguage;
    }


    public void init(string currentLanguage) {

        localizedContent = new Dictionary<string, Dictionary<string, string>>();
		initStrings ();
        string convertedLanguage;

        // For example, "German" gives "de"; names not in unityLanguages, including "Unknown", fall
        // back to "en".
        if (unityLanguages.TryGetValue (currentLanguage, out convertedLanguage))
        {
            _currentLanguage = convertedLanguage;
            return;
        }

        _currentLanguage = "en";

    }

    public string GetText(string ID) {

        try
        {
            // Calling this before init leaves localizedContent null, which throws rather than
            // returning an empty string.
            return localizedContent[_currentLanguage][ID];
        }
        catch (KeyNotFoundException)
        {
            return "";
        }
    }
}
