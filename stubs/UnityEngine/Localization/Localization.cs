// Stand-in for the Localization package: locales and string tables are plain data the host adds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        /// <summary>
        /// This is always true here because nothing is loaded. The package's handle reports whether
        /// its asynchronous operation has finished.
        /// </summary>
        public bool IsDone => true;
    }
}

namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }
        public static implicit operator TableReference(string tableCollectionName) => new TableReference { TableCollectionName = tableCollectionName };
        public override string ToString() => TableCollectionName;
    }

    public struct TableEntryReference
    {
        public string Key { get; private set; }
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { Key = key };
        public override string ToString() => Key;
    }
}

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code { get; }
        public LocaleIdentifier(string code) { Code = code; }
        public override string ToString() => Code;
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get => name; set => name = value; }
        /// <summary>The string table: key to text.</summary>
        public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>A table entry; while it has StringChanged handlers it sends them the text on every change of entry or locale.</summary>
    [Serializable]
    public class LocalizedString
    {
        TableReference table;
        TableEntryReference entry;
        Action<string> handlers;

        public TableReference TableReference { get => table; set { table = value; RefreshString(); } }
        public TableEntryReference TableEntryReference { get => entry; set { entry = value; RefreshString(); } }
        public bool IsEmpty => string.IsNullOrEmpty(entry.Key);

        public event Action<string> StringChanged
        {
            add
            {
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                handlers += value;
                RefreshString();
            }
            remove
            {
                handlers -= value;
                if (handlers == null) LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
            }
        }

        void OnLocaleChanged(Locale locale) => RefreshString();
        public string GetLocalizedString() => LocalizationSettings.StringDatabase.GetLocalizedString(table, entry);

        public bool RefreshString()
        {
            if (handlers == null || IsEmpty) return false;
            handlers(GetLocalizedString());
            return true;
        }
    }

    public class LocalizedStringDatabase
    {
        /// <summary>The entry of the selected locale's table, or the key where there is none.</summary>
        public string GetLocalizedString(TableEntryReference tableEntryReference) => Lookup(tableEntryReference.Key);
        /// <summary>
        /// The table argument is ignored, so every key is looked up in the selected locale's single
        /// table. The package looks in the named table collection instead.
        /// </summary>
        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference) => Lookup(tableEntryReference.Key);
        static string Lookup(string key)
        {
            var locale = LocalizationSettings.SelectedLocale;
            return key != null && locale?.Strings != null && locale.Strings.TryGetValue(key, out var text) ? text : key;
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public Locale GetLocale(string code) => Locales.FirstOrDefault(l => string.Equals(l.Identifier.Code, code, StringComparison.OrdinalIgnoreCase));
    }

    public static class LocalizationSettings
    {
        static Locale selected;
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static AsyncOperationHandle<object> InitializationOperation => default;
        public static event Action<Locale> SelectedLocaleChanged;

        /// <summary>
        /// An English locale with an empty table always exists here and starts selected, so lookups
        /// made before any AddLocale give back the key itself. The package has no built-in locale.
        /// </summary>
        static LocalizationSettings() => AddLocale("en", "English", new Dictionary<string, string>());

        public static Locale SelectedLocale
        {
            get => selected;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (ReferenceEquals(selected, value)) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        /// <summary>For the host: adds (or replaces the table of) a locale; the first one added is selected.</summary>
        public static Locale AddLocale(string code, string name, Dictionary<string, string> strings)
        {
            var locale = AvailableLocales.GetLocale(code);
            if (locale == null)
            {
                locale = ScriptableObject.CreateInstance<Locale>();
                locale.Identifier = new LocaleIdentifier(code);
                AvailableLocales.Locales.Add(locale);
            }
            locale.LocaleName = name;
            locale.Strings = strings ?? new Dictionary<string, string>();
            selected ??= locale;
            return locale;
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        [Serializable] public class StringUnityEvent : UnityEvent<string> { }
        [SerializeField] LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] StringUnityEvent m_UpdateString = new StringUnityEvent();

        public LocalizedString StringReference
        {
            get => m_StringReference;
            set
            {
                if (isActiveAndEnabled) m_StringReference.StringChanged -= UpdateString;
                m_StringReference = value;
                if (isActiveAndEnabled) m_StringReference.StringChanged += UpdateString;
            }
        }
        public StringUnityEvent OnUpdateString { get => m_UpdateString; set => m_UpdateString = value; }

        public void SetTable(string tableReference) => m_StringReference.TableReference = tableReference;
        public void SetEntry(string entryName) => m_StringReference.TableEntryReference = entryName;

        protected virtual void UpdateString(string value) => m_UpdateString.Invoke(value);
        protected virtual void OnEnable() => m_StringReference.StringChanged += UpdateString;
        protected virtual void OnDisable() => m_StringReference.StringChanged -= UpdateString;
    }
}
