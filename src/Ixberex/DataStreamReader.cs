using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ixberex
{
    /// <summary>
    /// Reads a table file: a header row of column names, then one row per line, fields separated
    /// by tabs. Rows are read in order: MoreFieldOnRow walks the columns of the current row and
    /// moves to the next row once it returns -1. A field the caller does not read is skipped by
    /// the next MoreFieldOnRow.
    /// </summary>
    public class DataStreamReader
    {
        private string[] m_Header;
        private List<string[]> m_Rows = new List<string[]>();
        private int m_RowIndex;
        private int m_FieldIndex = -1;

        /// <summary>
        /// Blank lines are left out, and a "\r" before the line break is dropped.
        /// </summary>
        public DataStreamReader(byte[] fileData)
        {
            string text = Encoding.UTF8.GetString(fileData).TrimStart('\uFEFF');
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                string[] fields = line.Split('\t');
                if (m_Header == null)
                {
                    m_Header = fields;
                }
                else
                {
                    m_Rows.Add(fields);
                }
            }
        }

        /// <summary>
        /// The number of data rows, the header not counted.
        /// </summary>
        public int GetRowCount()
        {
            return m_Rows.Count;
        }

        /// <summary>
        /// Maps each column position in the file to the number the row class gave its header name,
        /// or -1 for a column the row class does not know. Names compare case-sensitively.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> headerToCase)
        {
            int[] fieldIndex = new int[m_Header.Length];
            for (int i = 0; i < m_Header.Length; i++)
            {
                int caseIndex;
                fieldIndex[i] = headerToCase.TryGetValue(m_Header[i], out caseIndex) ? caseIndex : -1;
            }
            return fieldIndex;
        }

        /// <summary>
        /// The position of the next column on the current row, or -1 after the last one, which
        /// also moves the reader to the next row.
        /// </summary>
        public int MoreFieldOnRow()
        {
            m_FieldIndex++;
            if (m_FieldIndex >= m_Header.Length)
            {
                m_FieldIndex = -1;
                m_RowIndex++;
                return -1;
            }
            return m_FieldIndex;
        }

        /// <summary>
        /// An empty field reads as 0. Numbers are read with the invariant culture.
        /// </summary>
        public int ReadInt()
        {
            string field = CurrentField();
            if (field.Length == 0)
            {
                return 0;
            }
            return int.Parse(field, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public string ReadString()
        {
            return CurrentField();
        }

        public bool ReadBool()
        {
            return bool.Parse(CurrentField());
        }

        private string CurrentField()
        {
            return m_Rows[m_RowIndex][m_FieldIndex];
        }
    }
}
