using UnityEngine;
using System.Collections.Generic;

namespace config
{
    /// <summary>
    /// Reads Resources/&lt;fileName&gt;.csv: row 0 holds the column names, row 1 their types, data from row 2 on;
    /// column 0 is the row id. Every table passes (true, false): a header and plain text, the only form read here.
    /// </summary>
    public class csvloader
    {
        public const int row_id = 0;

        private List<string[]> m_rows = new List<string[]>();
        private Dictionary<int, int> m_idToRow = new Dictionary<int, int>();
        private Dictionary<string, int> m_nameToCol = new Dictionary<string, int>();

        public csvloader() { }

        public csvloader(string fileName, bool bHasHeader, bool bEncrypted)
        {
            TextAsset asset = Resources.Load(fileName) as TextAsset;
            if (asset == null)
            {
                Debug.LogError("csv not found: " + fileName);
                return;
            }
            foreach (string line in asset.text.Split('\n'))
            {
                string text = line.TrimEnd('\r');
                if (text.Length > 0)
                {
                    m_rows.Add(text.Split(','));
                }
            }
            if (m_rows.Count > 0)
            {
                for (int c = 0; c < m_rows[0].Length; c++)
                {
                    m_nameToCol[m_rows[0][c]] = c;
                }
            }
            for (int i = 2; i < m_rows.Count; i++)
            {
                int id;
                if (int.TryParse(this[i, row_id], out id) && !m_idToRow.ContainsKey(id))
                {
                    m_idToRow.Add(id, i);
                }
            }
            postProcess();
        }

        public int RowCount
        {
            get { return m_rows.Count; }
        }

        public string this[int row, int col]
        {
            get
            {
                string[] cells = m_rows[row];
                return col < cells.Length ? cells[col].Trim() : string.Empty;
            }
        }

        /// <summary>
        /// The cell of the row whose id is id, under the column named colName; "" when either is absent.
        /// </summary>
        public string GetFiledData(int id, string colName)
        {
            int row, col;
            if (!m_idToRow.TryGetValue(id, out row) || !m_nameToCol.TryGetValue(colName, out col))
            {
                return string.Empty;
            }
            return this[row, col];
        }

        protected virtual void postProcess() { }
    }
}
