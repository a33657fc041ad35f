using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SydaTia.Game
{
    /// <summary>
    /// An int held as a value type: 0 by default, converts to and from int, compares by value
    /// and prints its number. It is saved as a plain JSON number.
    /// </summary>
    [JsonConverter(typeof(EInt.Converter))]
    public struct EInt
    {
        private int m_Value;

        public EInt(int value)
        {
            m_Value = value;
        }

        public int GetValue()
        {
            return m_Value;
        }

        public static implicit operator EInt(int value)
        {
            return new EInt(value);
        }

        public static implicit operator int(EInt value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }

        /// <summary>
        /// Reads and writes the number itself.
        /// </summary>
        public class Converter : JsonConverter<EInt>
        {
            public override EInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return new EInt(reader.GetInt32());
            }

            public override void Write(Utf8JsonWriter writer, EInt value, JsonSerializerOptions options)
            {
                writer.WriteNumberValue(value.m_Value);
            }
        }
    }
}
