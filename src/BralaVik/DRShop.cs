/*
 * Parses a shop row: id, name, image, gold amount, regular and sale prices in dollars and RMB, and
 * a store item id. Columns are read in a fixed order after the skipped column 0.
 */
using GameFramework;
using GameFramework.DataTable;
using System.Collections.Generic;
using System.Globalization;
using BralaVik;
using LitJson;
using UnityEngine;

namespace BralaVik
{
    public class DRShop:IDataRow
    {
        public int Id
        {
            get;
            protected set;
        }
        public string Name
        {
            get;
            protected set;
        }
        public string Image
        {
            get;
            protected set;
        }
        public  int Gold
        {
            get;
            protected set;
        }
        public float DollarPrice
        {
            get;
            protected set;
        }
        public float DollarSale
        {
            get;
            protected set;
        }
        public float RmbPrice
        {
            get;
            protected set;
        }
        public float RmbSale
        {
            get;
            protected set;
        }
        public string WebItemID
        {
            get;
            protected set;
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] data = dataRowText.SplitDataRow();
            int index = 0;
            index++; //lineNum
            Id = int.Parse(data[index++]);
            Name = data[index++];
            Image = data[index++];
            Gold =int.Parse(data[index++]);
            // Read with the invariant culture, so a decimal point in the table means the same on
            // every device.
            DollarPrice = float.Parse(data[index++], CultureInfo.InvariantCulture);
            DollarSale = float.Parse(data[index++], CultureInfo.InvariantCulture);
            RmbPrice = float.Parse(data[index++], CultureInfo.InvariantCulture);
            RmbSale = float.Parse(data[index++], CultureInfo.InvariantCulture);
            // WebItemID stays a string, so ids containing letters or leading zeros are kept
            // unchanged.
            WebItemID = data[index++];
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRShop>();
        }
    }
}
