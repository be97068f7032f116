/*
 * Holds the current translation set as static state, loaded from a localization asset bundle when
 * one is known or from Resources otherwise. Start hooks the asset bundle database update and
 * profile load events; each of them ends in a load of the default language. Lookups go from the
 * language to a bundle by ID and then to a text, texture or metadata pair by ID.
 * OnLocalizationLoaded fires after every load attempt.
 */
using System.Collections.Generic;

using UnityEngine;

[AdvancedInspector]
public class LocalizationManager : Manager<LocalizationManager> {
    public const string DEFAULT_LANGUAGE = "en";
    /// <summary>
    /// Maps display names to codes; GetLocaleName searches it in reverse.
    /// </summary>
    static Dictionary<string, string> conversionTable = new Dictionary<string, string>() {
        {"Arabic", "ar"},
        {"Basque", "eu"},
        {"Belarusian", "be"},
        {"Bulgarian", "bg"},
        {"Catalan", "ca"},
        {"Chinese", "zh"},
        {"Czech", "cs"},
        {"Danish", "da"},
        {"Dutch", "nl"},
        {"English", DEFAULT_LANGUAGE},
        {"Estonian", "et"},
        {"Finnish", "fi"},
        {"French", "fr"},
        {"German", "de"},
        {"Greek", "el"},
        {"Hebrew", "iw"},
        {"Hungarian", "hu"},
        {"Icelandic", "is"},
        {"Indonesian", "in"},
        {"Italian", "it"},
        {"Japanese", "ja"},
        {"Korean", "ko"},
        {"Latvian", "lv"},
        {"Lithuanian", "lt"},
        {"Norwegian", "no"},
        {"Polish", "pl"},
        {"Portuguese", "pt"},
        {"Portuguese Brazil", "pt_BR"},
        {"Romanian", "ro"},
        {"Russian", "ru"},
        {"SerboCroatian", "sr"},
        {"Slovak", "sk"},
        {"Slovenian", "sl"},
        {"Spanish", "es"},
        {"Spanish Mexico", "es_MX"},
        {"Swedish", "sv"},
        {"Thai", "th"},
        {"Turkish", "tr"},
        {"Ukrainian", "uk"},
        {"Vietnamese", "vi"}
    };

    [Inspect]
    public SystemLanguage systemLanguage = SystemLanguage.English;

    /// <summary>
    /// Holds an instantiated copy of the loaded asset and is null until a load succeeds; Metadata
    /// and the lookups below except GetText require Loaded.
    /// </summary>
    static Language language = null;
    static AssetBundle bundle = null;

    public static LocalizationMetadata Metadata { get { return language.Metadata; } }
    public static bool Loaded { get { return language != null; } }

    public static event GenericEventHandler OnLocalizationLoaded;

	// Use this for initialization
	void Start() {
        AssetBundleDatabase.OnUpdated += RetrieveLocalizationBundle;
        Preference.OnProfileLoaded += Load;
    }
    public static string GetLocaleName(string name) {
        // Linear, case-insensitive search on the code: "DE" gives "German" and "pt_br" gives
        // "Portuguese Brazil"; an unknown code gives an empty string.
        foreach(KeyValuePair<string, string> kvp in conversionTable) {
            if (kvp.Value.ToLower() == name.ToLower()) {
                return kvp.Key;
            }
        }

        return string.Empty;
    }
    public static string GetText(string bundleID, string id) {
        // Only GetText retries loading with English, and it returns readable placeholder strings
        // instead of null.
        if (language == null) {
            Debug.Log("Language Not Loaded, trying once more");
            Load(DEFAULT_LANGUAGE);
            if (language == null) {
                Debug.Log("Language loading failed");
                return "Language really not loaded";
            }
        }
        LocalizationBundle bundle;
        if (language.TryGetBundle(bundleID, out bundle)) {
            LocalizationPair pair;
            if (bundle.TryGetPair(id, out pair)) {
                return pair.Text;
            } else {
                return "Text Not Found";
            }
        } else {
            return "Bundle Not Found";
        }
    }
    public static Texture2D GetTexture(string bundleID, string id) {
        LocalizationBundle bundle;
        LocalizationPair pair;
        // A missing bundle or pair gives null.
        if (language.TryGetBundle(bundleID, out bundle)) {
            if (bundle.TryGetPair(id, out pair)) {
                return pair.Texture;
            }
        }

        return null;
    }
    public static LocalizationBundle GetBundle(string bundleID) {
        LocalizationBundle bundle;
        if (language.TryGetBundle(bundleID, out bundle)) {
            return bundle;
        } else {
            UDebug.LogWarning("Bundle ID not found in localization; " + bundleID);
            return null;
        }
    }
    public static LocalizationMetadata GetMetadata(string bundleID, string id) {
        LocalizationBundle bundle;
        LocalizationPair pair;
        if (language.TryGetBundle(bundleID, out bundle)) {
            if (bundle.TryGetPair(id, out pair)) {
                return pair.Metadata;
            }
        }

        return null;
    }
    static void Load() {
        Load(DEFAULT_LANGUAGE);
    }
    /// <summary>
    /// The fallback order for "pt_BR" is the bundle, then "Localization/pt_BR", then the trimmed
    /// code "pt" in both places, then "en"; only names longer than two characters are trimmed, and
    /// the trimmed code is lowercased.
    /// </summary>
    public static void Load(string name) {
        Language l = null;

        if(bundle != null) {
            l = bundle.Load(name, typeof(Language)) as Language;
        }
        if (l == null) {
            l = Resources.Load("Localization/" + name) as Language;
        }
        if (l == null && name.Length > 2) {
            name = name.Substring(0, 2).ToLower();
            if (bundle != null) {
                l = bundle.Load(name, typeof(Language)) as Language;
            }
            if (l == null) {
                l = Resources.Load("Localization/" + name) as Language;
            }
        }
        if (l == null) {
            if (bundle != null) {
                l = bundle.Load(DEFAULT_LANGUAGE, typeof(Language)) as Language;
            }
            if (l == null) {
                l = Resources.Load("Localization/en") as Language;
            }
        }

        // If nothing is found, the previous language stays in place.
        if (l != null) {
            if (language != null) {
                Destroy(language);
            }
            language = Instantiate(l) as Language;
        }

        // Raised even when loading failed, so handlers should check Loaded.
        if (OnLocalizationLoaded != null) {
            OnLocalizationLoaded();
        }
    }
    private void RetrieveLocalizationBundle() {
        List<AssetBundleDescriptor> descriptors = AssetBundleDatabase.GetDescriptorsByType(AssetBundleType.Localization);
        // A bundle is used only when exactly one localization descriptor exists; otherwise the
        // previous bundle is kept, and Load runs either way.
        if (descriptors != null && descriptors.Count == 1) {
            bundle = AssetBundleDatabase.GetBundleByDescriptor(descriptors[0]);
        }

        Load();
    }
}
