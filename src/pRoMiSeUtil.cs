namespace pRoMiSeUtil
{
    public class pRoMiSeUtil
    {
        /// <summary>
        /// The receipt number: the header, the year's last two digits, the month in two digits,
        /// "/" and the receipt id padded with zeros to six digits. ("RP", 2016, 1, "12") gives
        /// "RP1601/000012".
        /// </summary>
        public static string GetReceiptHeader(string header, int year, int month, string receiptID)
        {
            return header + (year % 100).ToString("00") + month.ToString("00") + "/" + receiptID.PadLeft(6, '0');
        }
    }
}
