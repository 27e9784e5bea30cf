/*
 * Reads tollgate material names straight from the loaded table on each call instead of storing
 * them. The three material getters read columns mat1, mat2 and mat3 of the row for iGateIdx
 * through GetFiledData.
 */
namespace config
{
    public class TollgateCSV : csvloader
    {
        public TollgateCSV(string fileName) : base(fileName, true, false) { }


        #region Methods
        protected string GetAttrValue(string id, string val)
        {
            // An empty ID or column name returns empty; a non-numeric ID throws.
            if (id == string.Empty || val == string.Empty)
            {
                return string.Empty;
            }

            return this.GetFiledData(int.Parse(id), val);
        }

        public string GetMaterial1Name(int iGateIdx, int iMatIdx)
        {
            return this.GetFiledData(iGateIdx, "mat1" );
        }
        public string GetMaterial2Name(int iGateIdx, int iMatIdx)
        {
            return this.GetFiledData(iGateIdx, "mat2");
        }
        public string GetMaterial3Name(int iGateIdx, int iMatIdx)
        {
            return this.GetFiledData(iGateIdx, "mat3");
        }
        #endregion
    }
}
