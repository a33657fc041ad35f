using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Owns one saved data object: loads it from a JSON file in Application.persistentDataPath
    /// (or creates a new one), and writes it back when asked or when one of its parts is dirty.
    /// Public fields are saved, properties and private fields are not.
    /// </summary>
    public abstract class DataClassHandler<T> where T : class, new()
    {
        /// <summary>
        /// Seconds between two auto-save checks; a check writes only when a part is dirty.
        /// </summary>
        private const float AUTO_SAVE_INTERVAL = 5f;

        private static JsonSerializerOptions s_JsonOptions;

        protected T m_Data;

        protected static string dataFilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        #region Load & Save

        /// <summary>
        /// Reads the saved file. Returns false when there is none: m_Data is then a new T, which
        /// the caller fills with its defaults.
        /// </summary>
        protected bool Load()
        {
            string path = dataFilePath;
            if (File.Exists(path))
            {
                m_Data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), GetJsonOptions());
                Log.i("Load data from: " + path);
                return true;
            }

            Log.i("No saved data, create new: " + path);
            m_Data = new T();
            return false;
        }

        /// <summary>
        /// force writes at once; otherwise the file is written only when a part is dirty.
        /// </summary>
        public void Save(bool force)
        {
            if (!force && !IsDataDirty())
            {
                return;
            }

            string path = dataFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(m_Data, GetJsonOptions()));
            ClearDataDirty();
        }

        #endregion

        #region Auto Save

        /// <summary>
        /// Saves dirty data every few real seconds and when the app is paused.
        /// </summary>
        protected void EnableAutoSave()
        {
            Timer.S.Post2Really(OnAutoSaveTick, AUTO_SAVE_INTERVAL, -1);
            EventSystem.S.Register(EngineEventID.OnApplicationPauseChange, OnApplicationPauseChange);
        }

        private void OnAutoSaveTick(int count)
        {
            Save(false);
        }

        private void OnApplicationPauseChange(int key, params object[] args)
        {
            if ((bool)args[0])
            {
                Save(false);
            }
        }

        #endregion

        #region Dirty parts

        private bool IsDataDirty()
        {
            foreach (DataDirtyHandler part in GetDataParts())
            {
                if (part.isDataDirty)
                {
                    return true;
                }
            }

            return false;
        }

        private void ClearDataDirty()
        {
            foreach (DataDirtyHandler part in GetDataParts())
            {
                part.ClearDataDirty();
            }
        }

        /// <summary>
        /// The public fields of m_Data that are saved data parts.
        /// </summary>
        private IEnumerable<DataDirtyHandler> GetDataParts()
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                DataDirtyHandler part = field.GetValue(m_Data) as DataDirtyHandler;
                if (part != null)
                {
                    yield return part;
                }
            }
        }

        #endregion

        /// <summary>
        /// Public instance fields only, at every depth; a type with its own JSON converter (EInt)
        /// writes itself.
        /// </summary>
        private static JsonSerializerOptions GetJsonOptions()
        {
            if (s_JsonOptions == null)
            {
                DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
                resolver.Modifiers.Add(KeepFieldsOnly);
                s_JsonOptions = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
            }

            return s_JsonOptions;
        }

        private static void KeepFieldsOnly(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }

            for (int i = typeInfo.Properties.Count - 1; i >= 0; --i)
            {
                if (!(typeInfo.Properties[i].AttributeProvider is FieldInfo))
                {
                    typeInfo.Properties.RemoveAt(i);
                }
            }
        }
    }
}
