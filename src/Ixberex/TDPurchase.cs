/*
 * Holds one parsed row of the Purchase table. ReadRow walks the cells of one row and stores each
 * under the header number from GetFieldHeadIndex: Key 0, ProductId 1, Price 2, ItemNum 3.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// One in-app product: its key ("p1"…), the store's product id, the price in cents (499 is
    /// 4.99) and the number of diamonds it grants.
    /// </summary>
    public class TDPurchase
    {
        private string m_Key;
        private string m_ProductId;
        private int m_Price;
        private int m_ItemNum;

        public string key
        {
            get { return m_Key; }
        }

        public string productId
        {
            get { return m_ProductId; }
        }

        public int price
        {
            get { return m_Price; }
        }

        public int itemNum
        {
            get { return m_ItemNum; }
        }

        public void ReadRow(DataStreamReader dataR, int[] fieldIndex)
        {
            int field;
            while ((field = dataR.MoreFieldOnRow()) != -1)
            {
                switch (fieldIndex[field])
                {
                    case 0:
                        m_Key = dataR.ReadString();
                        break;
                    case 1:
                        m_ProductId = dataR.ReadString();
                        break;
                    case 2:
                        // Price is a whole int, and in C# the integer division 499 / 100 gives 4,
                        // so showing 4.99 needs a float or decimal division.
                        m_Price = dataR.ReadInt();
                        break;
                    case 3:
                        m_ItemNum = dataR.ReadInt();
                        break;
                    // A header not listed in GetFieldHeadIndex is not stored, and a missing Price
                    // or ItemNum column leaves 0.
                    default:
                        break;
                }
            }
        }

        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            // The capacity of 4 matches the four headers added below.
            Dictionary<string, int> headFieldIndex = new Dictionary<string, int>(4);
            headFieldIndex.Add("Key", 0);
            headFieldIndex.Add("ProductId", 1);
            headFieldIndex.Add("Price", 2);
            headFieldIndex.Add("ItemNum", 3);
            return headFieldIndex;
        }
    }
}
